// Stand-in for NGUI's SpringPanel: only its finished-callback type, used by UICenterOnChild. See README.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
}
