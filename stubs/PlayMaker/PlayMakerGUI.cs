// Stand-in for PlayMaker's PlayMakerGUI component: the flag that lets PlayMaker manage the mouse cursor
// (held only; nothing is drawn).
using UnityEngine;

public class PlayMakerGUI : MonoBehaviour {
    public bool controlMouseCursor = true;
}
