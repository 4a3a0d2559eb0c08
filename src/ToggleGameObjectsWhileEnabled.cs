/*
 * While enabled, each listed object's active state matches its flag. On disable each is set to the
 * opposite rather than restored, so an entry flagged false is hidden on enable and shown on
 * disable.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ToggleGameObjectsWhileEnabled : MonoBehaviour
{
    [Serializable]
    public struct GameObjectBool
    {
        public GameObject gameObject;
        public bool enabled;
    }

    [CompactStruct(50f, LabelTypes.AmbiguousOnly)]
    public GameObjectBool[] objectList;

    void OnEnable()
    {
        for (int i = 0; i < objectList.Length; i++)
        {
            objectList[i].gameObject.SetActive(objectList[i].enabled);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < objectList.Length; i++)
        {
            objectList[i].gameObject.SetActive(!objectList[i].enabled);
        }
    }
}
