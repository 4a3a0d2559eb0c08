using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu row made of a button and its localised label.
/// </summary>
public class MenuButton : MonoBehaviour
{
    [DefaultSelf]
    public Button button;
    [DefaultBestChild]
    public LocalisedUIText label;
}
