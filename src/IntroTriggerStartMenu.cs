/*
 * A component whose TriggerStartMenu call shows the linked start menu.
 */
using UnityEngine;

public class IntroTriggerStartMenu : MonoBehaviour {
    [DefaultBestChild]
    public IntroStartMenu startMenu;

    public void TriggerStartMenu() {
        startMenu.Show();
    }
}
