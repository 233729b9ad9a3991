// Stand-in for the action-camera asset, which can't be had here: only the flag that the level
// scene sets while its own time is frozen.
using UnityEngine;

public class AS_ActionCamera : MonoBehaviour {
    public bool HaveAnotherTimeSytem;
}
