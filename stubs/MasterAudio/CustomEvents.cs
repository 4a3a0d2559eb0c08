// Stand-in for MasterAudio's DarkTonic.MasterAudio.ICustomEventReceiver and AudioEventGroup (custom event listeners).
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio {
    public interface ICustomEventReceiver {
        IList<AudioEventGroup> GetAllEvents();
        bool SubscribesToEvent(string customEventName);
        void ReceiveEvent(string customEventName, Vector3 originPoint);
    }

    // One event a receiver listens to; a custom event is known by its name.
    public class AudioEventGroup {
        public bool isCustomEvent;
        public string customEventName;
    }
}
