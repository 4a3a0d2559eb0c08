/*
 * Runs per-frame updates for registered ICentrallyUpdated objects from one MonoBehaviour, using
 * two static dictionaries keyed by each object's runtime type. AddToUpdate and AddToLateUpdate
 * append an object to its type's list, creating the list on first use. The Remove methods take it
 * out again. Update and LateUpdate walk every type's list in turn and call DoCentralUpdate on each
 * entry. The dictionaries are static, so registrations made before a manager instance exists are
 * kept and run once one starts updating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Calls the update methods of all registered objects from a single MonoBehaviour, grouped by their type
/// </summary>
public class CentralUpdateManager : SingletonMonoBehaviour<CentralUpdateManager>
{
    #region Fields
    public static readonly Dictionary<Type, List<ICentrallyUpdated>> updateList = new Dictionary<Type, List<ICentrallyUpdated>>();
    public static readonly Dictionary<Type, List<ICentrallyUpdated>> lateUpdateList = new Dictionary<Type, List<ICentrallyUpdated>>();
    #endregion

    #region MonoBehaviour
    public void Update()
    {
        // Enumerates a snapshot of the entries, so a type first registered during this loop
        // is updated from the next frame.
        foreach (KeyValuePair<Type, List<ICentrallyUpdated>> item in updateList.ToList())
        {
            List<ICentrallyUpdated> list = item.Value;
            // Only the dictionary is snapshotted, not the list. If an entry removes itself here,
            // later entries shift down one place and the next entry is skipped this frame. An
            // entry added to this list runs this frame because Count is read on every pass.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].DoCentralUpdate();
            }
        }
    }

    public void LateUpdate()
    {
        // Same snapshot rule as Update, applied to the late-update lists.
        foreach (KeyValuePair<Type, List<ICentrallyUpdated>> item in lateUpdateList.ToList())
        {
            List<ICentrallyUpdated> list = item.Value;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].DoCentralUpdate();
            }
        }
    }
    #endregion

    #region Static Methods
    public static void AddToUpdate(ICentrallyUpdated obj)
    {
        // Keyed by the concrete runtime type, so subclasses of one base class get separate lists.
        Type key = obj.GetType();
        List<ICentrallyUpdated> list = GetUpdateList(key);
        list.Add(obj);
    }

    public static void RemoveFromUpdate(ICentrallyUpdated obj)
    {
        Type key = obj.GetType();
        // Removing an object that was never added still creates an empty list for its type;
        // List.Remove then just returns false.
        List<ICentrallyUpdated> list = GetUpdateList(key);
        list.Remove(obj);
    }

    public static void AddToLateUpdate(ICentrallyUpdated obj)
    {
        Type key = obj.GetType();
        List<ICentrallyUpdated> list = GetLateUpdateList(key);
        list.Add(obj);
    }

    public static void RemoveFromLateUpdate(ICentrallyUpdated obj)
    {
        Type key = obj.GetType();
        List<ICentrallyUpdated> list = GetLateUpdateList(key);
        list.Remove(obj);
    }

    private static List<ICentrallyUpdated> GetUpdateList(Type key)
    {
        if (!updateList.ContainsKey(key))
        {
            updateList.Add(key, new List<ICentrallyUpdated>());
        }
        return updateList[key];
    }

    private static List<ICentrallyUpdated> GetLateUpdateList(Type key)
    {
        if (!lateUpdateList.ContainsKey(key))
        {
            lateUpdateList.Add(key, new List<ICentrallyUpdated>());
        }
        return lateUpdateList[key];
    }
    #endregion
}
