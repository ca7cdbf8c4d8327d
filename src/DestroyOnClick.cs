/*
 * A message object with clickdestroy set survives one left click and is destroyed on the next;
 * dname names it for lookups.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour {
	
	public bool clickdestroy;
	public string dname = "message";
	
	int iSurvive = 1;
	
	void Start()
	{

	}
	
	

	void Update ()
	{
		if ( clickdestroy && Input.GetMouseButtonDown(0) ) {
			if ( iSurvive < 1 ) {
				Destroy(gameObject);
			} else {
				iSurvive--;
			}
		}
	}
}
