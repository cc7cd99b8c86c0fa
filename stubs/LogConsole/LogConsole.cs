// Stand-in for the in-game log console plugin (global): `show` as plain data; the log goes to standard output anyway.
using UnityEngine;

public class LogConsole : MonoBehaviour
{
    public bool show;
}
