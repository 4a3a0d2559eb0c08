/*
 * Turns the listed behaviours on while the game is in the Cine_Intro state and off in any other
 * state.
 */
using UnityEngine;

public class IntroSceneAnimationControl : MonoBehaviour
{

    public MonoBehaviour[] enableForIntro = new MonoBehaviour[0];

    void Awake()
    {
        GameStateManager.OnStateChanged += GameStateManager_OnStateChanged;
        // Applies the current state at once, so the behaviours match it before any change event
        // arrives.
        GameStateManager_OnStateChanged(GameStateManager.state);
    }

    void OnDestroy()
    {
        GameStateManager.OnStateChanged -= GameStateManager_OnStateChanged;
    }

    void GameStateManager_OnStateChanged(GameStateManager.State state)
    {
        SetEnabled(state == GameStateManager.State.Cine_Intro);
    }

    void SetEnabled(bool enabled)
    {
        foreach(MonoBehaviour b in enableForIntro)
        {
            b.enabled = enabled;
        }
    }
}
