using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers for creating, finding and destroying objects and components, most of them usable as
/// extension methods.
/// </summary>
public static class GameObjectUtils
{
    /// <summary>
    /// A new instance of the prefab, placed under parent when one is given.
    /// </summary>
    public static T CreateFromPrefab<T>(this T prefab, Transform parent = null) where T : Object
    {
        return parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
    }

    /// <summary>
    /// Destroys the object at the end of the frame in play mode, at once in edit mode. Null is
    /// ignored.
    /// </summary>
    public static void SafeDestroy(this Object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (Application.isPlaying)
        {
            Object.Destroy(obj);
        }
        else
        {
            Object.DestroyImmediate(obj);
        }
    }

    /// <summary>
    /// Destroys every child object of the transform.
    /// </summary>
    public static void DestroyChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            SafeDestroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Puts the object and everything below it on the layer.
    /// </summary>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return GetOrAddComponent<T>(component.gameObject);
    }

    /// <summary>
    /// The first T found on the component's own object or, going up, on one of its parents.
    /// </summary>
    public static T FindComponentInParentHeirarchy<T>(Component component) where T : Component
    {
        for (Transform current = component.transform; current != null; current = current.parent)
        {
            T found = current.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The child with the given name, made if there is none.
    /// </summary>
    public static Transform FindCreateChild(this Transform transform, string name)
    {
        Transform child = transform.Find(name);
        if (child == null)
        {
            child = new GameObject(name).transform;
            child.SetParent(transform, false);
        }
        return child;
    }

    /// <summary>
    /// The object at a path of names such as "Cameras/YawTargets/Yaw Target", starting from a root
    /// object; every missing object on the way is made.
    /// </summary>
    public static Transform FindOrCreateHeirarchy(string path)
    {
        Transform current = null;
        foreach (string name in path.Split('/'))
        {
            if (current == null)
            {
                GameObject root = GameObject.Find("/" + name);
                current = root != null ? root.transform : new GameObject(name).transform;
            }
            else
            {
                current = current.FindCreateChild(name);
            }
        }
        return current;
    }

    /// <summary>
    /// Every component of type T (an interface too) in the loaded scenes, inactive ones included.
    /// </summary>
    public static List<T> GetAllObjectsOfTypeInAllScenes<T>()
    {
        var found = new List<T>();
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
            {
                found.AddRange(root.GetComponentsInChildren<T>(true));
            }
        }
        return found;
    }

    /// <summary>
    /// True when the position lies within the collider's bounds.
    /// </summary>
    public static bool IsPositionInsideCollider(Collider collider, Vector3 position)
    {
        return collider.bounds.Contains(position);
    }

    public static Color WithAlpha(this Color colour, float alpha)
    {
        colour.a = alpha;
        return colour;
    }
}
