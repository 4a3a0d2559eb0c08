/*
 * At Start and on each language change, enables target when the current language is toggleForLang,
 * or when checkChinaBuild is set in a China build, provided isOn is true. If isOn is false, the
 * result is reversed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ToggleForLanguage : MonoBehaviour
{
    public Behaviour target;

    public GameLanguage toggleForLang;
    public bool isOn;

    public bool checkChinaBuild;

    private bool ShouldBeOn()
    {
        // For example, isOn false with a matching language disables the target in that language
        // and enables it in all others.
        if ((checkChinaBuild && DemoBuildData.IsChinaBuild) || toggleForLang == Localisation.GetLanguage())
        {
            return isOn;
        }
        return !isOn;
    }

    public void Start()
    {
        Localisation.OnLanguageDidChange += Localisation_OnLanguageDidChange;
        Localisation_OnLanguageDidChange(Localisation.GetLanguage());
    }


    public void OnDestroy()
    {
        Localisation.OnLanguageDidChange -= Localisation_OnLanguageDidChange;
    }

    private void Localisation_OnLanguageDidChange(GameLanguage lang)
    {
        if (target != null)
        {
            target.enabled = ShouldBeOn();
        }
    }
}
