/*
 * Swings the object around its start position by Distance times sin(TimeScale × time); with
 * Distance (1,1,0) it peaks one unit up and right.
 */
using UnityEngine;

namespace DevilDash {
class SwingTransform : MonoBehaviour {

    public Vector3 Distance = new Vector3(1, 1, 0);
    public float TimeScale = 1;
    private Vector3 _originalPosition;

    public void Start() {
        _originalPosition = transform.position;
    }

    public void Update() {
        float t = Time.time;

        transform.position = _originalPosition + Distance * Mathf.Sin(TimeScale * t);
    }
}


}
