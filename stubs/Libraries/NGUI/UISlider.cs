// Stand-in for NGUI's UISlider: keeps the slider value (0..1). See README.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}
