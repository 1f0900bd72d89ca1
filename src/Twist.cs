/*
 * Spins its object about the local back axis, ten degrees per second by default.
 */
using UnityEngine;

[System.Serializable] public partial class Twist : MonoBehaviour {
    public Twist() => twist = 10;
    /// <summary>
    /// Scaling by Time.deltaTime makes twist a per-second rate, independent of frame rate.
    /// </summary>
    public virtual void Update() => transform.Rotate(Vector3.back * twist * Time.deltaTime);
    public virtual void Main() {}
    public float twist;
}
