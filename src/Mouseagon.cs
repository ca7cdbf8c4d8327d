/*
 * Drives the cursor tile and the rounds that follow a placement. Each frame Update snaps the mouse
 * to the hex grid and moves the cursor there only if the cell is on the board. A click asks
 * Assignor.PutInPosition to place the selected tile and tints the cursor by the result.
 * AfterHexagonPlaced runs Explode on every tile after a short delay, then may spawn a red tile
 * with a chance that grows each time. A separate 30-second loop forces a red spawn, and each
 * placement restarts that timer. SpawnRed draws its cells from RandomValidHexPos, which uses the
 * same snapping and board shape.
 */
using UnityEngine;
using System.Collections;

public class Mouseagon : MonoBehaviour
{
	/// <summary>
	/// Records whether the pointer is over the cursor, which decides whether it stays visible after
	/// the button is released.
	/// </summary>
	bool bMouseOver = true;
	
	/// <summary>
	/// The chance of a red spawn after each placement; it grows by 3% every time.
	/// </summary>
	public float fRedProbability = 0.1f;
	
	void Start()
	{
		SpriteRenderer spriteRend = gameObject.GetComponent<SpriteRenderer>();
		spriteRend.color = new Color(0.87f,0.87f,0.87f);
		
		StartCoroutine("DoThingsAfterALongTime");
	}
	
	void Update ()
	{
		// Caculate mouse position, lock to hexagonal grid and move
		Vector3 mousepos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane);
		Vector3 worldpos = Camera.main.ScreenToWorldPoint(mousepos);
		
		int gridx = 0;
		int gridy = 0;
		
		// Rows are 0.47 apart and columns 0.54 apart, with odd rows shifted half a column.
		float Tly = 0.47f;
		float Tlx = 0.54f;
		
		// Example: mouse at (0.6, 0.5). snapy = 0.5/0.47 ≈ 1.06, rounded to 1, so the row is odd.
		// snapx = (0.6+0.27)/0.54 ≈ 1.61, rounded to 2, so gridx = 2. The cursor lands at
		// (1.08−0.27, 0.47) = (0.81, 0.47).
		float snapy = worldpos.y/Tly;
		snapy = Mathf.Round(snapy);
		
		bool odd = true;
		if ( (snapy % 2f) == 0 ) {
			odd = false;
		}
		
		gridy = (int)snapy;
		
		snapy *= Tly;
		
		float snapx = worldpos.x;
		if ( odd ) {
			snapx += Tlx/2f;
		}
		
		snapx /= Tlx;
		snapx = Mathf.Round(snapx);
		
		gridx = (int)snapx;
		
		snapx *= Tlx;
		
		if ( odd ) {
			snapx -= Tlx/2f;
		}
		
		worldpos.x = snapx;
		worldpos.y = snapy;
		worldpos.z = transform.position.z;
		
		// Board shape: rows −8..8. Even rows allow columns −6..6, only −3..3 on rows ±6, and only
		// 0 on rows ±8. Odd rows allow −5..6, only −4..5 on rows ±5, and only −1..2 on rows ±7.
		// The half-column shift makes the odd ranges symmetric: column 6 maps to x 2.97 and column
		// −5 to x −2.97.
		bool valid = true;
		if ( odd ) {
			if ( gridy > 8 || gridy < -8 ) {
				valid = false;
			} else if ( gridy == 7 ) {
				if ( gridx > 2 || gridx < -1 ) {
					valid = false;
				}
			} else if ( gridy == 5 ) {
				if ( gridx > 5 || gridx < -4 ) {
					valid = false;
				}
			} else if ( gridx > 6 || gridx < -5 ) {
				valid = false;
			} else if ( gridy == -5 ) {
				if ( gridx > 5 || gridx < -4 ) {
					valid = false;
				}
			} else if ( gridy == -7 ) {
				if ( gridx > 2 || gridx < -1 ) {
					valid = false;
				}
			}
		} else {
			
			if ( gridy > 8 || gridy < -8 ) {
				valid = false;
			} else if ( gridy == 8 && gridx != 0 ) {
				valid = false;
			} else if ( gridy == 6 ) {
				if ( gridx > 3 || gridx < -3 ) {
					valid = false;
				}
			} else if ( gridx > 6 || gridx < -6 ) {
				valid = false;
			} else if ( gridy == -6 ) {
				if ( gridx > 3 || gridx < -3 ) {
					valid = false;
				}
			} else if ( gridy == -8 && gridx != 0 ) {
				valid = false;
			}
			
		}
		
		// Off the board, the cursor stays on the last valid cell.
		if ( valid ) {
			transform.position = worldpos;
		}

		// Make it transparent once we release
		if( Input.GetMouseButtonUp(0) ) {
			SpriteRenderer spriteRend = gameObject.GetComponent<SpriteRenderer>();
			// On release the cursor stays visible only if the pointer is still over it.
			if ( bMouseOver ) {
				spriteRend.color = new Color(0.87f,0.87f,0.87f);	
			} else {
				spriteRend.color = new Color(0.87f,0.87f,0.87f,0f);
			}
		}
		
	}
	
	void OnMouseDown() {
		Assignor ass = (Assignor)FindObjectOfType(typeof(Assignor));
		// Passes the snapped cell position. Result 0 tints the cursor light, any other code tints
		// it reddish.
		int res = ass.PutInPosition(transform.position);
		
		bMouseOver = true;
		SpriteRenderer spriteRend = gameObject.GetComponent<SpriteRenderer>();
		if ( res == 0 ) {
			spriteRend.color = new Color(0.93f,0.93f,0.93f);
		} else {
			spriteRend.color = new Color(0.93f,0.52f,0.52f);
		}
		
	}
	
	void OnMouseEnter() {
		bMouseOver = true;
		SpriteRenderer spriteRend = gameObject.GetComponent<SpriteRenderer>();
		spriteRend.color = new Color(0.87f,0.87f,0.87f);	
	}
	
	void OnMouseExit() {
		bMouseOver = false;
		SpriteRenderer spriteRend = gameObject.GetComponent<SpriteRenderer>();
		spriteRend.color = new Color(0.87f,0.87f,0.87f,0f);
	}
	
	public void AfterHexagonPlaced() {
		// The loop is started and stopped by name, so this restart resets the 30-second wait. A
		// forced red tile comes only after 30 seconds with no placement.
		StopCoroutine("DoThingsAfterALongTime");
		StartCoroutine(DoThingsAfterHexagonPlaced());
		StartCoroutine("DoThingsAfterALongTime");
	}
	
	IEnumerator DoThingsAfterALongTime() {
		while (true) {
			yield return new WaitForSeconds(30f);
			// A probability of 1 makes this spawn attempt certain.
			SpawnRed(1f);
		}
	}
	
	IEnumerator DoThingsAfterHexagonPlaced() {
		// The delay lets the new tile's Start run first, so its iPersistence is 3 instead of the
		// default 0 when Explode reaches it.
		yield return new WaitForSeconds(0.1f);
		
		Hexagon[] hexs = (Hexagon[])FindObjectsOfType(typeof(Hexagon));
		
		foreach ( Hexagon hex in hexs ) {
			// The new candidates are Unallocated and ignore this call.
			hex.Explode();
		}
		
		// increasing difficulty
		SpawnRed(fRedProbability);
		// Example: 0.1, then 0.103, then 0.10609. After about 78 placements it passes 1, and every
		// placement then makes a spawn attempt.
		fRedProbability *= 1.03f;
		
	}
	
	/**
	 * With the given probability a red hexagon is placed somewhere on the map.
	 * It is always placed on a free spot next to at least one existing hexagon.
	*/
	void SpawnRed(float fProb) {
		
		// Tries spots until one touches at least one tile without overlapping one (centre within
		// about 0.245); after 1000 tries with no such spot, as on an empty board, it places none.
		if ( Random.value > fProb ) {
			return;
		}
		
		bool ok = false;
		for ( int tries = 0; !ok && tries < 1000; tries++ ) {
			
			Vector3 hex = RandomValidHexPos();
			
			Collider2D[] hits = Physics2D.OverlapCircleAll(hex,0.5f);
			int hitcount = 0;
			
			foreach (Collider2D hit in hits) {
				if ( hit.gameObject.name == "mouse" ) { continue; }
				hitcount++;
				Vector3 d = hex - hit.transform.position;
				// Any overlap forces the count negative, so the spot is rejected whatever else it
				// touches.
				if ( d.sqrMagnitude < 0.06 ) { hitcount = -100; }
			}
			
			if ( hitcount < 1 ) {
				
			} else {
				
				// The colour is set before the tile's Start, so Start draws it red. Allocated
				// makes it explode in the next round.
				GameObject newObj = (GameObject)Instantiate(Resources.Load("Prefabs/Hexagon"),hex,Quaternion.identity);
				Hexagon newhex = newObj.GetComponent<Hexagon>();
				newhex.hexColour = Hexagon.HexColour.Red;
				newhex.state = Hexagon.State.Allocated;
				
				ok = true;
			}
			
		}
		
	}
	
	public Vector3 RandomValidHexPos() {
		
		Vector3 vRand = Vector3.zero;
		
		bool valid = false;
		while ( !valid ) {
			
			// x and y lie in [−1, 1], which snap to rows −2..2 and columns −2..2. Every such cell
			// passes the board check, so red tiles only appear near the centre and only the centre
			// cell (0,0) is redrawn.
			vRand = new Vector3(1-2*Random.value,1-2*Random.value,0f);
		
			int gridx = 0;
			int gridy = 0;
			
			float Tly = 0.47f;
			float Tlx = 0.54f;
			
			float snapy = vRand.y/Tly;
			snapy = Mathf.Round(snapy);
			
			bool odd = true;
			if ( (snapy % 2f) == 0 ) {
				odd = false;
			}
			
			gridy = (int)snapy;
			
			snapy *= Tly;
			
			float snapx = vRand.x;
			if ( odd ) {
				snapx += Tlx/2f;
			}
			
			snapx /= Tlx;
			snapx = Mathf.Round(snapx);
			
			gridx = (int)snapx;
			
			snapx *= Tlx;
			
			if ( odd ) {
				snapx -= Tlx/2f;
			}
			
			vRand.x = snapx;
			vRand.y = snapy;
			vRand.z = transform.position.z;
			
			valid = true;
			if ( odd ) {
				if ( gridy > 8 || gridy < -8 ) {
					valid = false;
				} else if ( gridy == 7 ) {
					if ( gridx > 2 || gridx < -1 ) {
						valid = false;
					}
				} else if ( gridy == 5 ) {
					if ( gridx > 5 || gridx < -4 ) {
						valid = false;
					}
				} else if ( gridx > 6 || gridx < -5 ) {
					valid = false;
				} else if ( gridy == -5 ) {
					if ( gridx > 5 || gridx < -4 ) {
						valid = false;
					}
				} else if ( gridy == -7 ) {
					if ( gridx > 2 || gridx < -1 ) {
						valid = false;
					}
				}
			} else {
				
				if ( gridy > 8 || gridy < -8 ) {
					valid = false;
				} else if ( gridy == 8 && gridx != 0 ) {
					valid = false;
				} else if ( gridy == 6 ) {
					if ( gridx > 3 || gridx < -3 ) {
						valid = false;
					}
				} else if ( gridx > 6 || gridx < -6 ) {
					valid = false;
				} else if ( gridy == -6 ) {
					if ( gridx > 3 || gridx < -3 ) {
						valid = false;
					}
				} else if ( gridy == -8 && gridx != 0 ) {
					valid = false;
				}
				
			}
			
			if ( gridy == 0 && gridx == 0 ) {
				valid = false;
			}
			
		}
		
		return vRand;
	}
	
}
