/*
 * A board or candidate tile with a colour, a state and six arms. Shuffle rolls a random tile,
 * UpdateGraphics draws its body and shows only the arms it has, and Mimic copies one tile onto
 * another. Mouseagon calls Explode on every tile after each placement. Red tiles clear
 * neighbouring yellows and vanish, green tiles may turn yellow, and yellow tiles may vanish with a
 * chance that falls as they gain neighbours. iPersistence gives green and yellow tiles three
 * rounds of grace first.
 */
using UnityEngine;

public class Hexagon : MonoBehaviour {

	public enum HexColour {
		Yellow,
		Red,
		Green
	};
	
	public enum State {
		Empty,
		Unallocated,
		Allocated,
	}
	
	public State state;
	public HexColour hexColour;
	
	/// <summary>
	/// Arm i matches child i, except index 0, which uses the child named 6.
	/// </summary>
	public bool[] handles;
	GameObject[] angles;
	
	/// <summary>
	/// Stays false until Start has found the arm children. UpdateGraphics is guarded by it because
	/// Shuffle runs right after Instantiate, before Start.
	/// </summary>
	bool bValid;
	/// <summary>
	/// Set to 3 in Start; Explode only counts it down until it reaches 0.
	/// </summary>
	int iPersistence;
	
	public float fLastProbability;
	
	///////////////////////////////////////////////////////////////////////////
	
	Hexagon() {
		handles = new bool[6];
		angles = new GameObject[6];
		hexColour = HexColour.Yellow;
	}
	
	void Start() {
		
		iPersistence = 3;
		
		angles[0] = transform.Find("6").gameObject;
		angles[1] = transform.Find("1").gameObject;
		angles[2] = transform.Find("2").gameObject;
		angles[3] = transform.Find("3").gameObject;
		angles[4] = transform.Find("4").gameObject;
		angles[5] = transform.Find("5").gameObject;
		
		if ( !angles[0] || !angles[1] || !angles[2] || !angles[3] || !angles[4] || !angles[5] ) {
			Debug.LogError("A hexagon can't find its arms.");
		}
		
		bValid = true;
		UpdateGraphics();
	}
	
	void Empty() {
		handles[0] = false;
		handles[1] = false;
		handles[2] = false;
		handles[3] = false;
		handles[4] = false;
		handles[5] = false;
		if ( bValid ) {
			UpdateGraphics();
		}
	}
	
	// This is the random hexagon generation rules.
	public void Shuffle() {
		
		// An 8% roll makes a red tile with no arms and stops here.
		if ( Random.value < 0.08 ) {
			hexColour = HexColour.Red;
			for ( int i = 0; i < 6; i++ ) {
				handles[i] = false;
			}
			if ( bValid ) {
				UpdateGraphics();
			}
			return;
		}
		
		// This second roll only happens for non-red tiles, so green comes up about 0.92 × 0.08 ≈
		// 7.4% of the time.
		if ( Random.value < 0.08 ) {
			hexColour = HexColour.Green;
		}
		
		// 0.5 = 50% that hex will have a particular handle
		float fHandleProbability = 0.5f;
		
		// Each arm is present when Random.value >= 0.5, about half the time.
		handles[0] = Random.value >= fHandleProbability;
		handles[1] = Random.value >= fHandleProbability;
		handles[2] = Random.value >= fHandleProbability;
		handles[3] = Random.value >= fHandleProbability;
		handles[4] = Random.value >= fHandleProbability;
		handles[5] = Random.value >= fHandleProbability;
		
		int iSelected = 0;
		foreach ( bool handle in handles ) {
			if ( handle ) {
				iSelected++;
			}
		}
		
		// Ensure at least one side
		if ( iSelected == 0 ) {
			// The two picks are independent and may land on the same side, so a zero-arm roll ends
			// with one or two arms.
			int side = Random.Range(0,6);
			handles[side] = true;
			side = Random.Range(0,6);
			handles[side] = true;
		}
		
		if ( bValid ) {
			UpdateGraphics();
		}
	}
	
	public void UpdateGraphics() {
	
		SpriteRenderer spriteRend = GetComponent<SpriteRenderer>();
		
		if ( hexColour == HexColour.Green ) {
			spriteRend.sprite = Resources.Load<Sprite>("Hexagons/g0");
		} else if ( hexColour == HexColour.Red ) {
			// Red leaves the arm sprites as they are; its arms stay hidden because its handles are
			// all false.
			spriteRend.sprite = Resources.Load<Sprite>("Hexagons/red");
		} else {
			spriteRend.sprite = Resources.Load<Sprite>("Hexagons/0");
		}
		
		for ( int i = 0; i < 6; i++ ) {
			
			SpriteRenderer arm = angles[i].GetComponent<SpriteRenderer>();
			
			if ( i == 0 ) {
				if ( hexColour == HexColour.Yellow ) {
					arm.sprite = Resources.Load<Sprite>("Hexagons/6");
				} else if ( hexColour == HexColour.Green ) {
					arm.sprite = Resources.Load<Sprite>("Hexagons/g6");
				}
			} else {
				if ( hexColour == HexColour.Yellow ) {
					arm.sprite = Resources.Load<Sprite>("Hexagons/"+i);
				} else if ( hexColour == HexColour.Green ) {
					arm.sprite = Resources.Load<Sprite>("Hexagons/g"+i);
				}
			}
			
			Color col = arm.color;
			
			// An arm is shown or hidden only through its alpha.
			if ( handles[i] ) {
				col.a = 1f;
			} else {
				col.a = 0f;
			}
			
			arm.color = col;
		}
		
	}
	
	void Update () {
		
	}
	
	void OnMouseDown() {
	
		if ( state == State.Unallocated ) {
			Assignor ass = (Assignor)FindObjectOfType(typeof(Assignor));
			ass.HexagonClicked(gameObject);
		}
		
	}
	
	/// <summary>
	/// Copies colour, state and arms but neither redraws nor touches iPersistence. A freshly
	/// instantiated copy gets both from its Start.
	/// </summary>
	public void Mimic(Hexagon h) {
		hexColour = h.hexColour;
		state = h.state;
		handles[0] = h.handles[0];
		handles[1] = h.handles[1];
		handles[2] = h.handles[2];
		handles[3] = h.handles[3];
		handles[4] = h.handles[4];
		handles[5] = h.handles[5];
	}
	
	public void PrintHandles() {
		Debug.Log(""+handles[0]+","+handles[1]+","+handles[2]+","+handles[3]+","+handles[4]+","+handles[5]);
	}
	
	public void Explode() {
		
		// Only board tiles react.
		if ( state != State.Allocated ) {
			return;
		}
		
		if ( hexColour == HexColour.Red ) {

			// Check neighbours to see if any are yellow and remove
			Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position,0.5f);
			foreach (Collider2D hit in hits) {
				if ( hit.gameObject.name == "mouse" ) { continue; }
				Hexagon oHex = hit.gameObject.GetComponent<Hexagon>();
				if ( oHex.hexColour == HexColour.Yellow ) {
					Destroy(hit.gameObject);
				}
			}
			
			Instantiate(Resources.Load("Prefabs/Splode"),transform.position,Quaternion.identity);
			Destroy(gameObject);
			
		} else if ( hexColour == HexColour.Green ) {
			
			// A green tile only counts down for three rounds. After that, each round it has an 8%
			// chance to turn yellow with a fresh grace of 3.
			if ( iPersistence > 0 ) {
				iPersistence--;
				return;
			}
			
			if ( Random.value < 0.08 ) {
				hexColour = HexColour.Yellow;
				iPersistence = 3;
				UpdateGraphics();
			}
			
		} else if ( hexColour == HexColour.Yellow ) {
			
			// A yellow tile likewise waits out its grace rounds before any removal roll.
			if ( iPersistence > 0 ) {
				iPersistence--;
				return;
			}
			
			Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position,0.5f);
			// Subtracting one leaves the other tiles, and the cursor is no neighbour; 3 or more
			// neighbours gives a negative chance, so the tile survives.
			int nc = hits.Length-1;
			// Hits also contains the hit object
			foreach (Collider2D hit in hits) {
				if ( hit.gameObject.name == "mouse" ) { nc--; }
			}
			
			// With 0 or 1 neighbours the chance is 20%, with 2 it is 5%.
			float fProb = -0.05f;
			
			if ( nc == 2 ) { fProb = 0.05f; }
			else if ( nc == 1 || nc == 0 ){ fProb = 0.2f; }
			
			fLastProbability = fProb;
			
			if ( Random.value < fProb ) {
				Destroy(gameObject);
			}
		
		}
		
	}
}
