// Stand-in for NGUI's UIAtlas: a sprite atlas the game only references. See README.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
