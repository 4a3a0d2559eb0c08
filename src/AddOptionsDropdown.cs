/*
 * Base class for dropdown option entries: it instantiates a menu dropdown prefab, fills it with
 * localised option labels and forwards user choices to the subclass's HandleOnValueChanged. While
 * enabled it rebuilds the labels on language changes, and ForceSelection sets the value from code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class AddOptionsDropdown : AddOptionsComponent
{
    public LocalisedString title;
    public LocalisedString[] optionStrings;
    public MenuDropdown dropdownPrefab;
    [ConstInEditor]
    public MenuDropdown dropdown;

    public override Selectable AddToMenu(Transform parentContainer)
    {
        // Any dropdown built earlier is destroyed first, so calling AddToMenu again replaces the
        // control instead of adding a second one.
        if (dropdown != null)
        {
            GameObjectUtils.SafeDestroy(dropdown.gameObject);
        }
        dropdown = GameObjectUtils.CreateFromPrefab(dropdownPrefab, parentContainer);
        dropdown.label.localisedString = title;

        return dropdown.dropdown;
    }

    public override Selectable GetSelectable()
    {
        return dropdown.dropdown;
    }

    protected virtual void OnEnable()
    {
        Localisation.OnLanguageDidChange += HandleOnLanguageDidChange;
        // OnEnable and OnDisable use dropdown directly, so it must already be assigned, by
        // AddToMenu or in the editor, before the component is enabled.
        PopulateDropdown();
        dropdown.dropdown.onValueChanged.AddListener(HandleOnValueChanged);
    }

    protected virtual void OnDisable()
    {
        Localisation.OnLanguageDidChange -= HandleOnLanguageDidChange;
        dropdown.dropdown.onValueChanged.RemoveListener(HandleOnValueChanged);
    }

    public virtual void PopulateDropdown()
    {
        var translatedOptions = new List<string>(optionStrings.Length);
        for (int i = 0; i < optionStrings.Length; i++)
        {
            translatedOptions.Add(optionStrings[i].ToString());
        }
        dropdown.dropdown.ClearOptions();
        dropdown.dropdown.AddOptions(translatedOptions);
        dropdown.dropdown.RefreshShownValue();
    }

    public void ForceSelection(int selection)
    {
        // The listener is detached while value is set, so a programmatic change does not reach
        // HandleOnValueChanged and the setting is not written back.
        dropdown.dropdown.onValueChanged.RemoveListener(HandleOnValueChanged);
        dropdown.dropdown.value = selection;
        dropdown.dropdown.onValueChanged.AddListener(HandleOnValueChanged);
    }

    protected abstract void HandleOnValueChanged(int selection);

    public virtual void HandleOnLanguageDidChange(GameLanguage language)
    {
        PopulateDropdown();
    }
}
