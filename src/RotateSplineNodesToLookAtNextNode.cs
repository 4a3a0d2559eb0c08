/*
 * Aims spline nodes along the chord from their previous to their next node, run once from an
 * inspector toggle button.
 */
using UnityEngine;

public class RotateSplineNodesToLookAtNextNode : MonoBehaviour {
    [DefaultSelf(PropertyFlags.DISABLED)]
    public Spline spline;

    [ShowToggleAsButton("Update", "Update", "Update")]
    [SerializeField] bool _update;
    /// <summary>
    /// Setting true runs the rotation once and clears the flag, so the toggle acts as a button.
    /// </summary>
    public bool Update { get { return _update; }
                        set { if (value)
                            {
                                UpdateMe();
                                _update = false;
                            }
        } }

    void UpdateMe () {
		if(spline != null)
        {
            // Starts at 1 because each node needs a previous node, so node 0 keeps its rotation.
            for (int i = 1; i < spline.SplineNodes.Length; i++)
            {
                SplineNode previousNode = spline.SplineNodes[i-1];
                SplineNode splineNode = spline.SplineNodes[i];
                SplineNode nextNode = spline.SplineNodes.GetWrapped(i + 1);
                
                // Uses the previous node's up vector to keep roll consistent along the chain.
                splineNode.transform.rotation = Quaternion.LookRotation(nextNode.transform.position - previousNode.transform.position, previousNode.transform.up);
            }
        }
	}
}
