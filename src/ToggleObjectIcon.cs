/*
 * Holds an icon index and a group tag, with no behaviour.
 */
using UnityEngine;

public class ToggleObjectIcon : MonoBehaviour
{
    [SerializeField, HideInInspector] public int iconIndex;
    public string groupTag = string.Empty;
}
