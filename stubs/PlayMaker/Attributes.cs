// Stand-in for PlayMaker's action attributes (HutongGames.PlayMaker): editor hints, declarations only.
using System;

namespace HutongGames.PlayMaker {
    /// <summary>
    /// Each constructor in this file discards its arguments, whereas PlayMaker's attributes keep
    /// them for its editor, and PlayMaker's ActionCategory enum has far more members than these
    /// two.
    /// </summary>
    public enum ActionCategory {
        Audio,
        Debug
    }

    public enum UIHint {
        Variable
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute {
        public ActionCategoryAttribute(string category) { }
        public ActionCategoryAttribute(ActionCategory category) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute {
        public TooltipAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class NoteAttribute : Attribute {
        public NoteAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TitleAttribute : Attribute {
        public TitleAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute {
        public UIHintAttribute(UIHint hint) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute {
        public CheckForComponentAttribute(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute {
        public ObjectTypeAttribute(Type objectType) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute {
        public HasFloatSliderAttribute(float minValue, float maxValue) { }
    }
}
