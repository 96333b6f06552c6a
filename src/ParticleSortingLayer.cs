/*
 * Sets this object's particle renderer to a fixed sorting layer and order.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    particleSystem.renderer.sortingLayerName = "Partical";
        particleSystem.renderer.sortingOrder = 2;
	}
	
}
