/*
 * On Start, sets objects in disableInDemoMode active and objects in enableInDemoMode inactive
 * outside demo builds, and does the reverse in demo builds.
 */
using UnityEngine;

public class DisableInDemoMode : MonoBehaviour
{
    public GameObject[] disableInDemoMode;
    public GameObject[] enableInDemoMode;

    private void Start()
    {
        foreach(GameObject obj in disableInDemoMode)
        {
	        obj.SetActive(!DemoBuildData.IsDemoBuild);
        }

        foreach (GameObject obj in enableInDemoMode)
        {
            obj.SetActive(DemoBuildData.IsDemoBuild);
        }
    }    
}
