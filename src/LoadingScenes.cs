/*
 * Waits three seconds after start, then loads the MainGame scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScenes : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(Loading());
	}

	private IEnumerator Loading() {
        // Uses scaled time, so a zero timeScale stalls this.
        yield return new WaitForSeconds(3);

        Application.LoadLevelAsync("MainGame");
    }
}
