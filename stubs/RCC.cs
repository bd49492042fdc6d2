// Stand-in for the Realistic Car Controller asset, which can't be had here: the components the
// scripts look up and switch on or off.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_Camera : MonoBehaviour { }

public class RCC_AICarController : MonoBehaviour { }
