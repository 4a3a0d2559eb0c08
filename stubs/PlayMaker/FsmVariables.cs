// Stand-in for PlayMaker's FSM variable types (HutongGames.PlayMaker): boxes holding a value that actions read
// and write; two actions share a variable by holding the same box.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker {
    [Serializable]
    public class FsmFloat {
        public float Value { get; set; }

        public FsmFloat() { }
        public FsmFloat(float value) { Value = value; }

        public static implicit operator FsmFloat(float value) { return new FsmFloat(value); }
    }

    [Serializable]
    public class FsmInt {
        public int Value { get; set; }

        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    [Serializable]
    public class FsmBool {
        public bool Value { get; set; }

        public FsmBool() { }
        public FsmBool(bool value) { Value = value; }

        public static implicit operator FsmBool(bool value) { return new FsmBool(value); }
    }

    [Serializable]
    public class FsmString {
        public string Value { get; set; } = string.Empty;

        public FsmString() { }
        public FsmString(string value) { Value = value; }

        public static implicit operator FsmString(string value) { return new FsmString(value); }
    }

    [Serializable]
    public class FsmGameObject {
        public GameObject Value { get; set; }
    }

    [Serializable]
    public class FsmObject {
        public UnityEngine.Object Value { get; set; }
    }

    [Serializable]
    public class FsmEnum {
        public Enum Value { get; set; }
    }

    [Serializable]
    public class FsmAnimationCurve {
        public AnimationCurve curve = new AnimationCurve();
    }

    public enum OwnerDefaultOption {
        UseOwner,
        SpecifyGameObject
    }

    // Which GameObject an action works on: the FSM's owner, or the one in GameObject.
    [Serializable]
    public class FsmOwnerDefault {
        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; } = new FsmGameObject();
    }
}
