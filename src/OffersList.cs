/*
 * A MonoBehaviour whose Start and Update hooks hold no code.
 */
using UnityEngine;

public class OffersList : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
