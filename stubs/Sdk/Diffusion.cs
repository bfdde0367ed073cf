// Stand-in for the Diffusion social-sharing plugin component: the scripts only hold a reference to it.
using UnityEngine;

public class Diffusion : MonoBehaviour { }
