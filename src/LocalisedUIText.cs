using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a LocalisedString in a UI Text, formatted with optional parameters, and redraws it when
/// the string, the parameters or the language change. A text with no key is left as it is.
/// </summary>
public class LocalisedUIText : MonoBehaviour
{
    [DefaultSelf]
    public Text text;

    [SerializeField]
    private LocalisedString _localisedString;
    private object[] _formatParamaters;

    public event Action OnTextUpdated;

    public LocalisedString localisedString
    {
        get { return _localisedString; }
        set
        {
            _localisedString = value;
            UpdateText();
        }
    }

    public object[] formatParamaters
    {
        get { return _formatParamaters; }
        set
        {
            _formatParamaters = value;
            UpdateText();
        }
    }

    void OnEnable()
    {
        Localisation.OnLanguageDidChange += HandleOnLanguageDidChange;
        UpdateText();
    }

    void OnDisable()
    {
        Localisation.OnLanguageDidChange -= HandleOnLanguageDidChange;
    }

    void HandleOnLanguageDidChange(GameLanguage language)
    {
        UpdateText();
    }

    void UpdateText()
    {
        if (text == null || string.IsNullOrEmpty(_localisedString.Key))
        {
            return;
        }
        string value = _localisedString.ToString();
        if (_formatParamaters != null && _formatParamaters.Length > 0)
        {
            value = string.Format(value, _formatParamaters);
        }
        text.text = value;
        OnTextUpdated.CallSafe();
    }
}
