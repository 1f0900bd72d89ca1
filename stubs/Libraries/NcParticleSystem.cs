// Stand-in for the FXMaker NcParticleSystem effect component: the game only places and instantiates it. See README.
using UnityEngine;

public class NcParticleSystem : MonoBehaviour
{
}
