using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What lies on each spline of the loaded scenes: stage directions and blockers, kept in spline
/// order in sorted lists (they add and remove themselves while enabled, and are re-sorted when they
/// move), path connectors (gathered from the scenes, again after any scene loads or unloads) and
/// the controllers whose spline object is on it now.
/// </summary>
public static class SplineNetworkManager
{
    private static readonly Dictionary<Spline, SortedStageTimeDirectionList> directions = new Dictionary<Spline, SortedStageTimeDirectionList>();
    private static readonly Dictionary<Spline, SortedStageTimeBlockerList> blockers = new Dictionary<Spline, SortedStageTimeBlockerList>();
    private static readonly Dictionary<Spline, SortedSplinePathConnectorList> connectors = new Dictionary<Spline, SortedSplinePathConnectorList>();

    /// <summary>
    /// The spline each listed object was filed under, so it can be found again after it moves.
    /// </summary>
    private static readonly Dictionary<ControllerActivatedSplineObject, Spline> filedUnder = new Dictionary<ControllerActivatedSplineObject, Spline>();

    private static readonly SortedStageTimeDirectionList noDirections = new SortedStageTimeDirectionList();
    private static readonly SortedStageTimeBlockerList noBlockers = new SortedStageTimeBlockerList();

    private static readonly List<SplinePathConnector> gatheredConnectors = new List<SplinePathConnector>();

    private static bool connectorsGathered;

    static SplineNetworkManager()
    {
        SplineObject.SplinePositionChanged += SplineObject_SplinePositionChanged;
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
    }

    #region Directions and blockers

    internal static void Add(ControllerActivatedSplineObject splineObject)
    {
        Remove(splineObject);
        Spline spline = splineObject.spline;
        if (spline == null)
        {
            return;
        }
        filedUnder[splineObject] = spline;
        if (splineObject is StageTimeDirection)
        {
            GetOrCreate(directions, spline).Add((StageTimeDirection)splineObject);
        }
        else if (splineObject is StageTimeBlocker)
        {
            GetOrCreate(blockers, spline).Add((StageTimeBlocker)splineObject);
        }
    }

    internal static void Remove(ControllerActivatedSplineObject splineObject)
    {
        Spline spline;
        if (!filedUnder.TryGetValue(splineObject, out spline))
        {
            return;
        }
        filedUnder.Remove(splineObject);
        SortedStageTimeDirectionList directionList;
        if (splineObject is StageTimeDirection && directions.TryGetValue(spline, out directionList))
        {
            directionList.Remove((StageTimeDirection)splineObject);
        }
        SortedStageTimeBlockerList blockerList;
        if (splineObject is StageTimeBlocker && blockers.TryGetValue(spline, out blockerList))
        {
            blockerList.Remove((StageTimeBlocker)splineObject);
        }
    }

    /// <summary>
    /// A listed object that changes spline is refiled, and an enabled one that was on no spline is
    /// filed now; one that moves along its spline is re-sorted in place.
    /// </summary>
    private static void SplineObject_SplinePositionChanged(SplineObject splineObject, SplinePosition previousPosition)
    {
        ControllerActivatedSplineObject listed = splineObject as ControllerActivatedSplineObject;
        if (listed == null)
        {
            return;
        }
        Spline spline;
        if (!filedUnder.TryGetValue(listed, out spline))
        {
            if (listed.isActiveAndEnabled)
            {
                Add(listed);
            }
            return;
        }
        if (listed.spline != spline)
        {
            Add(listed);
            return;
        }
        SortedStageTimeDirectionList directionList;
        if (listed is StageTimeDirection && directions.TryGetValue(spline, out directionList))
        {
            directionList.UpdateSorting();
        }
        SortedStageTimeBlockerList blockerList;
        if (listed is StageTimeBlocker && blockers.TryGetValue(spline, out blockerList))
        {
            blockerList.UpdateSorting();
        }
    }

    public static SortedStageTimeDirectionList GetDirectionsOnSpline(Spline spline)
    {
        SortedStageTimeDirectionList list;
        if (spline != null && directions.TryGetValue(spline, out list))
        {
            return list;
        }
        return noDirections;
    }

    public static SortedStageTimeBlockerList GetBlockersOnSpline(Spline spline)
    {
        SortedStageTimeBlockerList list;
        if (spline != null && blockers.TryGetValue(spline, out list))
        {
            return list;
        }
        return noBlockers;
    }

    /// <summary>
    /// The first direction along the spline that acts on this controller.
    /// </summary>
    public static StageTimeDirection FindFirstDirectionOnSplineForController(Spline spline, StageTimeObjectController controller)
    {
        SortedStageTimeDirectionList list = GetDirectionsOnSpline(spline);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsActiveForController(controller))
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The first direction for this controller that sits at the offset or further along.
    /// </summary>
    public static StageTimeDirection FindFirstDirectionAtOrAfterSplinePositionForController(Spline spline, float offset, StageTimeObjectController controller)
    {
        SortedStageTimeDirectionList list = GetDirectionsOnSpline(spline);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].splineOffset >= offset && list[i].IsActiveForController(controller))
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The next direction for this controller after the given one on its spline; null at the end
    /// or when the given direction is not listed.
    /// </summary>
    public static StageTimeDirection GetNextDirectionOnSameSpline(StageTimeDirection direction, StageTimeObjectController controller)
    {
        SortedStageTimeDirectionList list = GetDirectionsOnSpline(direction.spline);
        int index = list.IndexOf(direction);
        if (index < 0)
        {
            return null;
        }
        for (int i = index + 1; i < list.Count; i++)
        {
            if (list[i].IsActiveForController(controller))
            {
                return list[i];
            }
        }
        return null;
    }

    #endregion

    #region Connectors

    private static void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        connectorsGathered = false;
    }

    private static void SceneManager_sceneUnloaded(Scene scene)
    {
        connectorsGathered = false;
    }

    /// <summary>
    /// Files every connector in the loaded scenes under each spline its node is on. This is done
    /// again after a scene change, when a filed connector has been destroyed, and while none has
    /// been found.
    /// </summary>
    private static void GatherConnectors()
    {
        if (connectorsGathered && gatheredConnectors.Count > 0 && !gatheredConnectors.Exists(x => x == null))
        {
            return;
        }
        connectorsGathered = true;
        connectors.Clear();
        gatheredConnectors.Clear();
        foreach (SplinePathConnector connector in Object.FindObjectsOfType<SplinePathConnector>())
        {
            if (connector.splineNode == null)
            {
                continue;
            }
            gatheredConnectors.Add(connector);
            foreach (Spline spline in connector.AllSplines())
            {
                if (spline == null)
                {
                    continue;
                }
                SortedSplinePathConnectorList list;
                if (!connectors.TryGetValue(spline, out list))
                {
                    list = new SortedSplinePathConnectorList(spline);
                    connectors.Add(spline, list);
                }
                list.Add(connector);
            }
        }
    }

    /// <summary>
    /// The first connector entered strictly after the offset, so one the controller is standing on
    /// does not count.
    /// </summary>
    public static SplinePathConnector FindFirstConnectorAfterSplinePosition(Spline spline, float offset)
    {
        SortedSplinePathConnectorList list = GetConnectorsOnSpline(spline);
        if (list != null)
        {
            foreach (SplinePathConnector connector in list)
            {
                if (connector.GetOffsetOnSpline(spline) > offset)
                {
                    return connector;
                }
            }
        }
        return null;
    }

    public static SplinePathConnector FindConnectorAtSplinePosition(Spline spline, float offset)
    {
        SortedSplinePathConnectorList list = GetConnectorsOnSpline(spline);
        if (list != null)
        {
            foreach (SplinePathConnector connector in list)
            {
                if (Mathf.Approximately(connector.GetOffsetOnSpline(spline), offset))
                {
                    return connector;
                }
            }
        }
        return null;
    }

    private static SortedSplinePathConnectorList GetConnectorsOnSpline(Spline spline)
    {
        GatherConnectors();
        SortedSplinePathConnectorList list;
        if (spline != null && connectors.TryGetValue(spline, out list))
        {
            return list;
        }
        return null;
    }

    #endregion

    #region Controllers

    /// <summary>
    /// Every enabled controller in the loaded scenes.
    /// </summary>
    public static List<StageTimeObjectController> GetAllControllers()
    {
        return new List<StageTimeObjectController>(Object.FindObjectsOfType<StageTimeObjectController>());
    }

    /// <summary>
    /// The controllers whose spline object is on this spline now.
    /// </summary>
    public static List<StageTimeObjectController> GetControllersOnSpline(Spline spline)
    {
        List<StageTimeObjectController> result = new List<StageTimeObjectController>();
        if (spline != null)
        {
            foreach (StageTimeObjectController controller in Object.FindObjectsOfType<StageTimeObjectController>())
            {
                if (controller.splineObject != null && controller.splineObject.spline == spline)
                {
                    result.Add(controller);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The first controller on the spline whose character matches; Unknown matches any character.
    /// </summary>
    public static StageTimeObjectController GetFirstControllerOnSpline(Spline spline, CharacterIdentifier character)
    {
        foreach (StageTimeObjectController controller in GetControllersOnSpline(spline))
        {
            if (character.Matches(controller.characterIdentifier))
            {
                return controller;
            }
        }
        return null;
    }

    #endregion

    private static T GetOrCreate<T>(Dictionary<Spline, T> lists, Spline spline) where T : new()
    {
        T list;
        if (!lists.TryGetValue(spline, out list))
        {
            list = new T();
            lists.Add(spline, list);
        }
        return list;
    }
}
