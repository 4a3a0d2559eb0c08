using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu row made of a slider and its localised label.
/// </summary>
public class MenuSlider : MonoBehaviour
{
    [DefaultBestChild]
    public Slider slider;
    [DefaultBestChild]
    public LocalisedUIText label;
}
