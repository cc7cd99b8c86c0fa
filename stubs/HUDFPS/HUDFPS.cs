// Stand-in for the HUDFPS frame-rate counter script (global): nothing is drawn, so it is a plain component.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
}
