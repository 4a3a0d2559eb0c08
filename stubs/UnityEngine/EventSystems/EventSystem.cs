// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current event system and the UI selection.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    /// <summary>
    /// No input module runs here, so this class sends no pointer, move or submit events by itself,
    /// unlike Unity's EventSystem.
    /// </summary>
    public class EventSystem : UIBehaviour {
        // Enabled event systems in the order they were enabled; the first one is current.
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        [System.NonSerialized] GameObject selected;
        [System.NonSerialized] bool selecting;

        /// <summary>
        /// Read-only here, whereas Unity also lets this be set.
        /// </summary>
        public static EventSystem current {
            get {
                enabledSystems.RemoveAll(e => e == null);
                return enabledSystems.Count > 0 ? enabledSystems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        internal bool alreadySelecting { get { return selecting; } }

        public void SetSelectedGameObject(GameObject selected) {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        // Tells the old selection's IDeselectHandlers, then the new selection's ISelectHandlers.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
            if (selecting) {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == this.selected) return;
            selecting = true;
            try {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.selectHandler);
            } finally {
                selecting = false;
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
            enabledSystems.Add(this);
        }

        protected override void OnDisable() {
            enabledSystems.Remove(this);
            base.OnDisable();
        }
    }
}
