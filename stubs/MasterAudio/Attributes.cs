// Stand-in for MasterAudio's DarkTonic.MasterAudio.SoundGroupAttribute and MasterCustomEventAttribute (inspector pickers).
using System;

namespace DarkTonic.MasterAudio {
    // Marks a string field holding a sound group name; declaration only.
    [AttributeUsage(AttributeTargets.Field)]
    public class SoundGroupAttribute : Attribute {
    }

    // Marks a string field holding a custom event name; declaration only.
    [AttributeUsage(AttributeTargets.Field)]
    public class MasterCustomEventAttribute : Attribute {
    }
}
