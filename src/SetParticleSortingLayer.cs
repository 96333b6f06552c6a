/*
 * Moves the attached particle renderer to the sorting layer named in the inspector.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {

    public string sortingLayerName;

    // Use this for initialization
    void Start() {
        particleSystem.renderer.sortingLayerName = sortingLayerName;
    }

}
