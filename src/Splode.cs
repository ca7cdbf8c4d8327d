/*
 * An effect object that destroys itself two seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class Splode : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(DestroySelf());
	}
	
	IEnumerator DestroySelf() {
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
	
	void Update()
	{

	}
}
