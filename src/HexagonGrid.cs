/*
 * A component whose Start and Update are empty, so it adds nothing.
 */
using UnityEngine;

public class HexagonGrid : MonoBehaviour
{
	void Start()
	{

	}
	
	void Update ()
	{

	}
}
