/*
 * Each frame, sets one activated object's isActivated flag from the linked control area's vine
 * state, either following it or inverted.
 */
using Rewired;
using UnityEngine;

public class LightPhobicBranchToggle : MonoBehaviour
{
    public LightPhobicControlArea control;
    public ActivatedGameObject gameObjectToToggle;
    public bool onByDefault;

    public bool IsBranchActive()
    {
        bool vinesActive = control != null && control.VinesAreActive();

        // With onByDefault, the branch follows the vines; otherwise it is their inverse, and a
        // missing control counts as vines inactive.
        return (onByDefault) ? vinesActive : !vinesActive; 
    }

    public void Start()
    {
    }

    public void Update()
    {
        if (control != null && gameObjectToToggle.activated != null)
        {
            gameObjectToToggle.activated.isActivated = IsBranchActive();
        }
    }
}
