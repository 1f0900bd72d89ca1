/*
 * Checks each frame whether the left mouse button is held down.
 */
using UnityEngine;

[System.Serializable] public class CameraDrag : MonoBehaviour {
    public virtual void Update() {
		bool condition = true;
		if (Input.GetMouseButton(0) == condition) {}
	}
    public virtual void Main() {}
}
