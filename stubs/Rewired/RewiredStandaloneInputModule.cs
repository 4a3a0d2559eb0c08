// Stand-in for Rewired's Rewired.Integration.UnityUI.RewiredStandaloneInputModule (the UI input module).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI {
    // Sends the player's submit and cancel buttons to the selected UI object, as the module does
    // with the actions it is set up with; holds whether the UI takes mouse input.
    public class RewiredStandaloneInputModule : MonoBehaviour {
        public bool allowMouseInput { get; set; } = true;
        public int rewiredPlayerId;
        public int submitActionId = -1;
        public int cancelActionId = -1;

        void Update() {
            var system = EventSystem.current;
            var selected = system != null ? system.currentSelectedGameObject : null;
            if (selected == null) {
                return;
            }
            var player = ReInput.players.GetPlayer(rewiredPlayerId);
            var data = new BaseEventData(system);
            if (submitActionId >= 0 && player.GetButtonDown(submitActionId)) {
                ExecuteEvents.Execute(selected, data, ExecuteEvents.submitHandler);
            }
            if (cancelActionId >= 0 && player.GetButtonDown(cancelActionId)) {
                ExecuteEvents.Execute(selected, data, ExecuteEvents.cancelHandler);
            }
        }
    }
}
