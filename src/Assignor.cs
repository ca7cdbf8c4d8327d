/*
 * Runs the three candidate tiles and places the one the player picks. Shuffle swaps in three fresh
 * random Unallocated hexagons at fixed spots. A click on a candidate reaches HexagonClicked
 * through Hexagon.OnMouseDown, which selects it and moves the marker onto it. A click on the
 * cursor reaches PutInPosition through Mouseagon.OnMouseDown, which checks the arms of the tiles
 * around the spot. On success it copies the selected tile onto the board, shuffles new candidates
 * and tells Mouseagon to run its post-placement round. iTutorial steps the on-screen messages
 * through the first selection and the first placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class Assignor : MonoBehaviour {
	
	GameObject RelevantMarker;
	List<GameObject> SubHexagons;
	Hexagon RelevantHexagon;
	int iTutorial;
	
	///////////////////////////////////////////////////////////////////////////
	
	Assignor() {
		// Built here so that Shuffle, first called from Start, finds a list to loop over.
		SubHexagons = new List<GameObject>();
		iTutorial = 1;
	}
	
	void Start () {
		RelevantMarker = transform.Find("RelevantMarker").gameObject;
		Shuffle();
	}
	
	public void Shuffle() {
	
		// The old candidates are destroyed before three new ones are made. A selection that points
		// to one of them then tests false in PutInPosition until a new tile is clicked.
		foreach (GameObject hex in SubHexagons) {
			Destroy(hex);
		}
		SubHexagons.Clear();
		
		GameObject newSubHexObjA = (GameObject)Instantiate(Resources.Load("Prefabs/Hexagon"),new Vector3(5.14f,-3.67f,0f),Quaternion.identity);
		GameObject newSubHexObjB = (GameObject)Instantiate(Resources.Load("Prefabs/Hexagon"),new Vector3(4.68f,-2.90f,0f),Quaternion.identity);
		GameObject newSubHexObjC = (GameObject)Instantiate(Resources.Load("Prefabs/Hexagon"),new Vector3(5.60f,-2.90f,0f),Quaternion.identity);
		SubHexagons.Add(newSubHexObjA);
		SubHexagons.Add(newSubHexObjB);
		SubHexagons.Add(newSubHexObjC);
		
		foreach (GameObject newSubHexObj in SubHexagons) {
			Hexagon newSubHex = newSubHexObj.GetComponent<Hexagon>();
			// Unallocated is what makes a tile pickable: OnMouseDown and HexagonClicked ignore
			// every other state, and Explode skips it.
			newSubHex.state = Hexagon.State.Unallocated;
			newSubHex.Shuffle();
		}
		
		// The marker's target was just destroyed, so it goes back to a fixed spot relative to this
		// object.
		RelevantMarker.transform.localPosition = new Vector3(0.45f,0.26f,5f);
	}

	void Update () {
	
	}
	
	public void HexagonClicked(GameObject hexagon) {
		
		Hexagon relevant = hexagon.GetComponent<Hexagon>();
		
		if ( relevant.state != Hexagon.State.Unallocated ) {
			return;
		}
		
		Vector3 rpos = hexagon.transform.position;
		rpos.z = 5f;
		RelevantMarker.transform.position = rpos;
		
		RelevantHexagon = hexagon.GetComponent<Hexagon>();
		
		// The step moves from 1 to 2 on the first selection, even when no message named msg1
		// exists.
		if ( iTutorial == 1 ) {
			DestroyOnClick[] objs = (DestroyOnClick[])FindObjectsOfType(typeof(DestroyOnClick));
			foreach ( DestroyOnClick obj in objs ) {
				if ( obj.dname == "msg1" ) {
					Destroy(obj.gameObject);
					Instantiate(Resources.Load("Prefabs/Messages/Msg2"),new Vector3(-0.0262855f,1.370122f,0f),Quaternion.identity);
				}
			}
			iTutorial = 2;
		}
		
	}
	
	public int PutInPosition(Vector3 pos) {
		
		// Return codes: 0 placed, 1 nothing selected or no tile touched, 2 spot taken or arms
		// disagree, 3 no arm joined. Mouseagon tints the cursor reddish for any code other than 0.
		if ( !RelevantHexagon ) { return 1; }
		
		Collider2D[] hits = Physics2D.OverlapCircleAll(pos,0.5f);
		int hitcount = 0;
		bool connected = false;
		
		foreach (Collider2D hit in hits) {
			
			// Colliders named mouse are skipped so the cursor never counts as a tile.
			if ( hit.gameObject.name == "mouse" ) { continue; }
			
			Hexagon oHex = hit.gameObject.GetComponent<Hexagon>();
			Vector3 hpos = hit.gameObject.transform.position;
			
			// Red tiles skip arm matching on either side, so a bomb can go next to anything and
			// anything next to a bomb; a tile on the spot itself still makes it taken.
			bool onSpot = Mathf.Abs(pos.y-hpos.y) < 0.05 && Mathf.Abs(pos.x-hpos.x) < 0.05;
			if ( !onSpot && ( RelevantHexagon.hexColour == Hexagon.HexColour.Red ||
				 oHex.hexColour == Hexagon.HexColour.Red ) ) {
				// Can place
			} else {
			
				// Each branch pairs arm i of the new tile with arm (i+3) mod 6 of the neighbour.
				// For example, a neighbour at the same y with a larger x pairs new arm 1 with its
				// arm 4. Both present joins them, both absent is allowed, and only one present
				// rejects with 2.
				if ( Mathf.Abs(pos.y-hpos.y) < 0.05 ) {
					// Directly on the x line
					if ( Mathf.Abs(pos.x-hpos.x) < 0.05 ) {
						return 2;
					} else if ( pos.x < hpos.x ) {
						// To my left
						if ( RelevantHexagon.handles[1] != oHex.handles[4] ) {
							return 2;
						}
						if ( RelevantHexagon.handles[1] ) {
							connected = true;
						}
					} else {
						// To my right
						if ( RelevantHexagon.handles[4] != oHex.handles[1] ) {
							return 2;
						}
						if ( RelevantHexagon.handles[4] ) {
							connected = true;
						}
					}
				} else if ( pos.y > hpos.y ) {
					// Above me
					if ( pos.x < hpos.x ) {
						// With pos.y above hpos.y the neighbour is lower: arm 2 meets its arm 5
						// when it is to the right, otherwise arm 3 meets arm 0.
						if ( RelevantHexagon.handles[2] != oHex.handles[5] ) {
							return 2;
						}
						if ( RelevantHexagon.handles[2] ) {
							connected = true;
						}
					} else {
						if ( RelevantHexagon.handles[3] != oHex.handles[0] ) {
							return 2;
						}
						if ( RelevantHexagon.handles[3] ) {
							connected = true;
						}
					}
				} else {
					// Below me
					if ( pos.x < hpos.x ) {
						// The neighbour is higher: arm 0 meets its arm 3 when it is to the right,
						// otherwise arm 5 meets arm 2.
						if ( RelevantHexagon.handles[0] != oHex.handles[3] ) {
							return 2;
						}
						if ( RelevantHexagon.handles[0] ) {
							connected = true;
						}
					} else {
						if ( RelevantHexagon.handles[5] != oHex.handles[2] ) {
							return 2;
						}
						if ( RelevantHexagon.handles[5] ) {
							connected = true;
						}
					}
				}
				
			}
			
			// Counts every non-cursor collider, including red ones skipped by the arm checks.
			hitcount++;
		}
		
		// A spot touching no tile is refused.
		if ( hitcount == 0) { return 1; }
		
		// Red tiles need no joined arm, only a neighbour.
		if ( RelevantHexagon.hexColour != Hexagon.HexColour.Red && !connected ) {
			return 3;
		}
		
		// Mimic also copies the Unallocated state, hence the state set after it. The copy's arms
		// are drawn when its own Start runs.
		GameObject newObj = (GameObject)Instantiate(Resources.Load("Prefabs/Hexagon"),pos,Quaternion.identity);
		Hexagon newhex = newObj.GetComponent<Hexagon>();
		newhex.Mimic(RelevantHexagon);
		newhex.state = Hexagon.State.Allocated;
		
		Shuffle();
		
		Mouseagon moose = (Mouseagon)FindObjectOfType(typeof(Mouseagon));
		// Starts the delayed round in which every board tile runs Explode and a red tile may
		// spawn.
		moose.AfterHexagonPlaced();
		
		// The step moves from 2 to 3 on the first successful placement.
		if ( iTutorial == 2 ) {
			DestroyOnClick[] objs = (DestroyOnClick[])FindObjectsOfType(typeof(DestroyOnClick));
			foreach ( DestroyOnClick obj in objs ) {
				if ( obj.dname == "msg2" ) {
					Destroy(obj.gameObject);
					Instantiate(Resources.Load("Prefabs/Messages/Msg3"));
				}
			}
			iTutorial = 3;
		}
		
		return 0;
	}
}
