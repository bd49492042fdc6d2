// Stand-in for the Invector third-person controller asset, which can't be had here: the classes the
// scripts look up, with only the member they touch.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour { }
}

namespace Invector
{
    public class v_AIController : MonoBehaviour
    {
        public float patrolSpeed;
    }
}

public class vThirdPersonCamera : MonoBehaviour { }
