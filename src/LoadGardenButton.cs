/*
 * Starts a garden load once, from either a click on the button or the global interact action;
 * loadFirstLevel or an empty loadGarden sends the player to the first garden instead.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LoadGardenButton : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public Button button;

    public bool loadFirstLevel = false;

    [DisabledProperty("loadFirstLevel", DisabledFlags.INVERSE)]
    public GardenData loadGarden;

    [System.NonSerialized] private bool hasLoaded = false;

    public void Start()
    {
        button.onClick.AddListener(DoLoadScene);
        InputManager.OnGlobalActionButton += InputManager_OnGlobalActionButton;

        hasLoaded = false;
    }

    private void OnDestroy()
    {
        InputManager.OnGlobalActionButton -= InputManager_OnGlobalActionButton;
    }

    /// <summary>
    /// Returns true, marking the action handled, only when it starts the load; a button that can't
    /// be interacted with ignores the action. The button is disabled before loading.
    /// </summary>
    private bool InputManager_OnGlobalActionButton(InputManager.Interaction interaction)
    {
        if (!button.IsInteractable())
        {
            return false;
        }

        if (interaction == InputManager.Interaction.INTERACT && !hasLoaded )
        {
            if (button != null)
            {
                button.interactable = false;
            }

            DoLoadScene();
            return true;
        }

        return false;
    }

    private void DoLoadScene()
    {
        // hasLoaded blocks a second load when both a click and the action arrive.
        if (!hasLoaded)
        {
            if (!loadFirstLevel && loadGarden != null)
            {
                GameLoadingScreen.LoadIntoGarden(loadGarden);
            }
            else
            {
                GameLoadingScreen.LoadIntoFirstGarden();
            }

            hasLoaded = true;
        }
    }
}
