// Stand-in for NGUI's UIToggle: keeps the checked state. See README.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}
