// Stand-in for Kino's Bokeh depth-of-field camera effect (holds its settings, draws nothing).
using UnityEngine;

namespace Kino {
    public class Bokeh : MonoBehaviour {
        public Transform pointOfFocus;
        public float focusDistance;
        public float fNumber;
        public float focalLength;
    }
}
