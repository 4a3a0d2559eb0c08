using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu row that steps through a few options (On/Off and the like) each time its button is
/// pressed; only the selected option's label shows.
/// </summary>
public class MenuToggle : MonoBehaviour
{
    [Serializable]
    public class Option
    {
        public LocalisedUIText label;
    }

    [DefaultSelf]
    public Button button;
    public LocalisedUIText label;
    public LocalisedUIText subtitle;
    public Option[] options = new Option[0];

    [Header("Button prompts")]
    public Image iconForNonKeyboard_left;
    public Image iconForNonKeyboard_right;

    /// <summary>
    /// Raised with the new option index when the player changes it; not by ForceSelection.
    /// </summary>
    public event Action<int> OnToggleValueChanged;

    public int selected { get; private set; }

    void OnEnable()
    {
        button.onClick.AddListener(HandleOnClick);
        ShowSelected();
    }

    void OnDisable()
    {
        button.onClick.RemoveListener(HandleOnClick);
    }

    /// <summary>
    /// Shows the given option without telling the listeners.
    /// </summary>
    public void ForceSelection(int selection)
    {
        selected = selection;
        ShowSelected();
    }

    void HandleOnClick()
    {
        if (options.Length == 0)
        {
            return;
        }
        selected = (selected + 1) % options.Length;
        ShowSelected();
        OnToggleValueChanged.CallSafe(selected);
    }

    void ShowSelected()
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (options[i].label != null)
            {
                options[i].label.gameObject.SetActive(i == selected);
            }
        }
    }
}
