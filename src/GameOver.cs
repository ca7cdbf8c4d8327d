/*
 * Starts hidden, then once per second counts Allocated hexagons and shows its renderer when none
 * are left.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour
{
	void Start()
	{
		renderer.enabled = false;
		StartCoroutine("GameOverness");
	}
	
	
	
	void Update ()
	{

	}
	
	IEnumerator GameOverness() {
		
		while (true) {
		
			yield return new WaitForSeconds(1f);
			
			Hexagon[] hexs = (Hexagon[])FindObjectsOfType(typeof(Hexagon));
			
			int iHexs = 0;
			
			foreach ( Hexagon hex in hexs ) {
				if ( hex.state == Hexagon.State.Allocated ) {
					iHexs++;
				}
			}
			
			if ( iHexs == 0 ) {
				renderer.enabled = true;
			}
		
		}
	}
	
}
