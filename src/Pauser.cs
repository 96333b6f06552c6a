/*
 * Each frame, freezes game time while the static paused flag is set, else restores normal speed.
 */
using UnityEngine;
using UnityEngine.UI;
using DevilDash;

namespace DevilDash {
public class Pauser : MonoBehaviour {
    
    public static bool paused = false;


    void Update() {
        if (Pauser.paused == true) {
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
}

}
