/*
 * Keeps, per time type, lists of blocks that stop a time value moving forward or backward. Each
 * block has a hard time where movement stops fully and a soft time where blocking starts to ramp
 * in. TimeBlocks folds its blocks into hard and soft limit ranges and into a block ratio that
 * takes the strongest block. The singleton's methods pick the TimeBlocks by TimeType and the list
 * by Direction. The static helpers register blocks under string IDs so they can be removed by ID
 * and cleared when a scene unloads.
 */
using System.Collections.Generic;

public class StageTimeBlockers : SingletonMonoBehaviour<StageTimeBlockers> {
    void Start() {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
    }

    protected override void OnDestroy() {
        timeBlockers = new TimeBlocks[7];
        base.OnDestroy();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= OnSceneUnloaded;
        ClearAllBlockers();
    }

    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
    }

    /// <summary>
    /// Any scene unload clears every block registered by ID, whatever scene it came from; blocks
    /// added directly through Add or CreateTimeBlock are not tracked in sceneDictionary and stay.
    /// </summary>
    private void OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene) {
        ClearAllBlockers();
    }

    private void ClearAllBlockers() {
        foreach (var p in sceneDictionary.Values) {
            this.RemoveBlock(p.Key, p.Value);
        }
        sceneDictionary.Clear();
    }

    public float GetMinHardLimit(TimeType timeType) {
        return this[timeType].GetMinHardLimit();
    }
    public float GetMaxHardLimit(TimeType timeType) {
        return this[timeType].GetMaxHardLimit();
    }
    public FloatRange GetHardLimits(TimeType timeType) {
        return this[timeType].GetHardLimits();
    }

    public float GetMinSoftLimit(TimeType timeType) {
        return this[timeType].GetMinSoftLimit();
    }
    public float GetMaxSoftLimit(TimeType timeType) {
        return this[timeType].GetMaxSoftLimit();
    }
    public FloatRange GetSoftLimits(TimeType timeType) {
        return this[timeType].GetSoftLimits();
    }

    public float GetForwardsBlockRatio(TimeType timeType, float stageTime) {
        return this[timeType].GetForwardsBlockRatioAtTime(stageTime);
    }
    public float GetBackwardsBlockRatio(TimeType timeType, float stageTime) {
        return this[timeType].GetBackwardsBlockRatioAtTime(stageTime);
    }

    /// <summary>
    /// A forward block ramps in over the span below timeOfBlock and a backward one over the span
    /// above it, e.g. time 10 with span 2 gives soft time 8 forward or 12 backward.
    /// </summary>
    public BlockData CreateTimeBlock(TimeType timeType, Direction direction, float timeOfBlock, float softTimeSpan) {
        if (direction == Direction.Forward) {
            return this[timeType].CreateForwardsTimeBlock(timeOfBlock, softTimeSpan);
        } else {
            return this[timeType].CreateBackwardsTimeBlock(timeOfBlock, softTimeSpan);
        }
    }

    public bool RemoveBlock(TimeType timeType, ITimeBlock block) {
        return this[timeType].RemoveBlock(block);
    }

    public void Add(TimeType timeType, Direction dir, ITimeBlock block) {
        if(dir == Direction.Forward) {
            this[timeType].AddForwardsBlock(block);
        } else {
            this[timeType].AddBackwardsBlock(block);
        }
    }

    /// <summary>
    /// One block, where hardBlockTime is the point of full stop and softBlockTime is where blocking
    /// begins to ramp in.
    /// </summary>
    public class BlockData : ITimeBlock {
        public BlockData(float hard, float soft) {
            hardBlockTime = hard;
            softBlockTime = soft;
        }

        public float hardBlockTime {
            get;
            set;
        }

        public float softBlockTime {
            get;
            set;
        }
        public override string ToString() {
            return string.Format("Block:{0}({1})[{2}]", hardBlockTime, softBlockTime, GetForwardsBlockRatioAtTime((hardBlockTime + softBlockTime)*0.5f));
        }

        /// <summary>
        /// Ratio is 1 at or past the hard time, 0 before the soft time and linear between, e.g.
        /// hard 10 and soft 8 give 0.5 at 9; when hard equals soft the two checks catch every value
        /// before the division.
        /// </summary>
        public float GetForwardsBlockRatioAtTime(float value) {
            if(value >= hardBlockTime) {
                return 1f;
            }
            if(value < softBlockTime) {
                return 0f;
            }

            return UnityEngine.Mathf.Clamp01((value - softBlockTime)/(hardBlockTime-softBlockTime));
        }

        /// <summary>
        /// Mirror of the forward ratio for time falling toward the block, e.g. hard 5 and soft 7
        /// give (6-7)/(5-7) = 0.5 at 6, as both differences are negative.
        /// </summary>
        public float GetBackwardsBlockRatioAtTime(float value) {
            if (value <= hardBlockTime) {
                return 1f;
            }
            if (value > softBlockTime) {
                return 0f;
            }

            return UnityEngine.Mathf.Clamp01((value - softBlockTime) / (hardBlockTime - softBlockTime));
        }

        public float GetTimeOfBlock() {
            return hardBlockTime;
        }
        /// <summary>
        /// Runs from soft to hard time, so for backward blocks from is the larger end.
        /// </summary>
        public FloatRange GetBlockRange() {
            return new FloatRange(softBlockTime, hardBlockTime);
        }
    }

    /// <summary>
    /// Blocks for one time type, split into two lists by the direction they stop.
    /// </summary>
    public class TimeBlocks {

        List<ITimeBlock> forwardBlocks = new List<ITimeBlock>();
        List<ITimeBlock> backwardBlocks = new List<ITimeBlock>();

        public TimeBlocks() {
            forwardBlocks = new List<ITimeBlock>();
            backwardBlocks = new List<ITimeBlock>();
        }

        public void Reset() {
            forwardBlocks.Clear();
            backwardBlocks.Clear();
        }

        /// <summary>
        /// The lower hard limit is the highest backward block time, never below 0, and the upper
        /// one is the lowest forward block time, or float.MaxValue with none; e.g. backward blocks
        /// at 2 and 4 and a forward one at 10 give 4..10.
        /// </summary>
        public float GetMinHardLimit() {
            var limit = 0f;
            foreach (var block in backwardBlocks) {
                limit = UnityEngine.Mathf.Max(limit, block.GetTimeOfBlock());
            }
            return limit;
        }

        public float GetMaxHardLimit() {
            var limit = float.MaxValue;
            foreach (var block in forwardBlocks) {
                limit = UnityEngine.Mathf.Min(limit, block.GetTimeOfBlock());
            }
            return limit;
        }

        /// <summary>
        /// Same as the hard limits but taken from each block's soft time.
        /// </summary>
        public float GetMinSoftLimit() {
            var limit = 0f;
            foreach (var block in backwardBlocks) {
                limit = UnityEngine.Mathf.Max(limit, block.GetBlockRange().from);
            }
            return limit;
        }

        public float GetMaxSoftLimit() {
            var limit = float.MaxValue;
            foreach (var block in forwardBlocks) {
                limit = UnityEngine.Mathf.Min(limit, block.GetBlockRange().from);
            }
            return limit;
        }

        public FloatRange GetSoftLimits() {
            FloatRange range = new FloatRange(GetMinSoftLimit(), GetMaxSoftLimit());
            return range;
        }

        public FloatRange GetHardLimits() {
            FloatRange range = new FloatRange(GetMinHardLimit(), GetMaxHardLimit());
            return range;
        }

        /// <summary>
        /// The strongest block wins; with no blocks the ratio is 0.
        /// </summary>
        public float GetForwardsBlockRatioAtTime(float stageTime) {
            var ratio = 0f;
            foreach(var block in forwardBlocks) {
                ratio = System.Math.Max(ratio, block.GetForwardsBlockRatioAtTime(stageTime));
            }
            return ratio;
        }

        public float GetBackwardsBlockRatioAtTime(float stageTime) {
            var ratio = 0f;
            foreach (var block in backwardBlocks) {
                ratio = System.Math.Max(ratio, block.GetBackwardsBlockRatioAtTime(stageTime));
            }
            return ratio;
        }

        public BlockData CreateForwardsTimeBlock(float timeOfBlock, float softTimeSpan) {
            var data = new BlockData(timeOfBlock, timeOfBlock - softTimeSpan);
            AddForwardsBlock(data);
            return data;
        }

        public BlockData CreateBackwardsTimeBlock(float timeOfBlock, float softTimeSpan) {
            var data = new BlockData(timeOfBlock, timeOfBlock + softTimeSpan);
            AddBackwardsBlock(data);
            return data;
        }

        public void AddForwardsBlock(ITimeBlock block) {
            forwardBlocks.Add(block);
        }

        public void AddBackwardsBlock(ITimeBlock block) {
            backwardBlocks.Add(block);
        }

        /// <summary>
        /// Checks the backward list first, then the forward one; returns false when the block is in
        /// neither.
        /// </summary>
        public bool RemoveBlock(ITimeBlock block) {
            if (backwardBlocks.Contains(block)) {
                return backwardBlocks.Remove(block);
            }
            return forwardBlocks.Remove(block);
        }
    }

    /// <summary>
    /// Static, so the lists are shared by every instance; one TimeBlocks per slot, created on first
    /// access through the indexer.
    /// </summary>
    static TimeBlocks[] timeBlockers = new TimeBlocks[7];

    /// <summary>
    /// Maps a caller's unique ID to the time type and block it created, so the block can later be
    /// removed by that ID or on scene unload.
    /// </summary>
    static Dictionary<string, Pair<TimeType, ITimeBlock>> sceneDictionary = new Dictionary<string, Pair<TimeType, ITimeBlock>>();

    /// <summary>
    /// Needs the singleton instance; the block is created and active before the ID is recorded, and
    /// a repeated ID makes Dictionary.Add throw.
    /// </summary>
    public static void CreateTimeBlockInScene(string uniqueID, UnityEngine.GameObject context, TimeType timeType, Direction blockDir, float timeOfBlock, float blockTimeSpan) {
        var blockData = StageTimeBlockers.instance.CreateTimeBlock(timeType, blockDir, timeOfBlock, blockTimeSpan);
        sceneDictionary.Add(uniqueID, new Pair<TimeType, ITimeBlock>(timeType, blockData));
    }

    /// <summary>
    /// An unknown ID throws KeyNotFoundException; removal uses the time type stored with the ID.
    /// </summary>
    public static void RemoveTimeBlockInScene(string uniqueID, TimeType timeType) {
        var timeBlockPair = sceneDictionary[uniqueID];
        StageTimeBlockers.instance.RemoveBlock(timeBlockPair.First, timeBlockPair.Second);
        sceneDictionary.Remove(uniqueID);
    }

    public TimeBlocks this[TimeType timeType] {
        get {
            if (timeBlockers[(int)timeType] == null) {
                timeBlockers[(int)timeType] = new TimeBlocks();
            }
            return timeBlockers[(int)timeType];
        }
    }
}
