/*
 * A Pet subclass whose Start and Update methods are both empty.
 */
using UnityEngine;

public class AnglePet : Pet {

	void Start () {

	}
	
	void Update () {
		
	}
}
