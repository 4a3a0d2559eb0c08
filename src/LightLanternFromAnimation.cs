/*
 * Callable from animation events: it lights the singleton lantern if one exists and is not already
 * lit.
 */
using UnityEngine;

public class LightLanternFromAnimation : MonoBehaviour {
    public void LightLantern() {
        if (LanternController.HasInstance() && LanternController.instance.lantern != null) {
            if (!LanternController.instance.lantern.IsLit()) {
                LanternController.instance.lantern.Light(null);
            }
        }
    }
}
