/*
 * Keeps the world map's ordered memory clusters and answers lookups over them: the highest
 * unlocked cluster, the garden matching given data or an id, and how far the boat sits from a
 * cluster, counted in gaps between neighbouring clusters along the spline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLevelsManager : SingletonMonoBehaviour<GameLevelsManager>, IEditModeBehaviour {
    [DefaultSelf(PropertyFlags.DISABLED)]
    public GameLevelsInputController inputController;
    public List<MemoryCluster> memoryGroups;
    public SplineObject boat;

    /// <summary>
    /// Scans from the last group down; when none is unlocked the first group is returned, which
    /// throws on an empty list.
    /// </summary>
    public MemoryCluster GetHighestUnlockedMemoryGroup() {
        for (var i = memoryGroups.Count - 1; i >= 0; i--) {
            if (memoryGroups[i].IsUnlocked()) {
                return memoryGroups[i];
            }
        }
        return memoryGroups[0];
    }

    public float GetClusterBoatDistance(MemoryCluster cluster) {
        return GetClusterDistance(boat, cluster);
    }

    /// <summary>
    /// Counts whole gaps between cluster offsets passed on the way to the boat, plus a part of the
    /// gap that holds it. With offsets 0, 10, 20, a boat at 5 and the cluster at 20, index 1 adds 1
    /// and index 0 lies below the boat, giving 1 plus (1 minus GetParam(5)) over the range 0 to 10.
    /// </summary>
    public float GetClusterDistance(SplineObject boat, MemoryCluster cluster) {
        if (boat == null) {
            return 0;
        }

        float dst = 0f;
        int clusterIndex = memoryGroups.IndexOf(cluster);
        if (boat.splineOffset < cluster.splineZone.splineOffset) {
            for (int i = clusterIndex - 1; i >= 0; i--) {
                if (memoryGroups[i].splineZone.splineOffset < boat.splineOffset) {
                    FloatRange range = new FloatRange(memoryGroups[i].splineZone.splineOffset, memoryGroups[i + 1].splineZone.splineOffset);
                    var param = range.GetParam(boat.splineOffset);

                    return dst + (1 - param);
                }
                dst += 1;
            }
        }
        else {
            for (int i = clusterIndex + 1; i < memoryGroups.Count; i++) {
                if (memoryGroups[i].splineZone.splineOffset > boat.splineOffset) {
                    FloatRange range = new FloatRange(memoryGroups[i - 1].splineZone.splineOffset, memoryGroups[i].splineZone.splineOffset);
                    var param = range.GetParam(boat.splineOffset);

                    return dst + param;
                }
                dst += 1;
            }
        }
        // Reached when no cluster on the far side passes the boat, leaving the count of whole
        // gaps.
        return dst;
    }

    protected override void Awake() {
        base.Awake();
    }

    public GardenID GetGardenId(GardenReferenceObject garden) {
        return garden.garden.gardenId;
    }

    public GardenReferenceObject GetGardenWithData(GardenData gardenData) {
        for (var i = 0; i < memoryGroups.Count; i++) {
            var group = memoryGroups[i];
            for (var j = 0; j < group.gardens.Count; j++) {
                var garden = group.gardens[j];
                if (garden.garden == gardenData) {
                    return garden;
                }
            }
        }
        // Null when no garden in any group refers to gardenData.
        return null;
    }

    public GardenReferenceObject GetGardenWithId(GardenID gardenId) {
        for (var i = 0; i < memoryGroups.Count; i++) {
            var group = memoryGroups[i];
            for (var j = 0; j < group.gardens.Count; j++) {
                var garden = group.gardens[j];
                if (garden.garden.gardenId == gardenId) {
                    return garden;
                }
            }
        }

        // An unknown id falls back to the first garden of the first group; null only when there is
        // none.
        if (memoryGroups.Count > 0 && memoryGroups[0].gardens.Count > 0) {
            return memoryGroups[0].gardens[0];
        }

        return null;
    }
}
