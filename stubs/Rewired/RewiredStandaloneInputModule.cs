// Stand-in for Rewired's Rewired.Integration.UnityUI.RewiredStandaloneInputModule (the UI input module).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI {
    // Sends player 0's move axes, then the submit and cancel buttons, to the selected UI object, as the
    // module does with the actions it is set up with; holds whether the UI takes mouse input. An axis moves
    // one step each time it is pushed past half way (positive is right and up).
    public class RewiredStandaloneInputModule : MonoBehaviour {
        public bool allowMouseInput { get; set; } = true;
        public int horizontalActionId = -1;
        public int verticalActionId = -1;
        public int submitActionId = -1;
        public int cancelActionId = -1;

        int lastHorizontal;
        int lastVertical;

        void Update() {
            var system = EventSystem.current;
            var player = ReInput.players.GetPlayer(0);
            int horizontal = Push(player, horizontalActionId);
            int vertical = Push(player, verticalActionId);
            bool moveHorizontal = horizontal != 0 && horizontal != lastHorizontal;
            bool moveVertical = vertical != 0 && vertical != lastVertical;
            lastHorizontal = horizontal;
            lastVertical = vertical;

            var selected = system != null ? system.currentSelectedGameObject : null;
            if (selected == null) {
                return;
            }
            if (moveHorizontal || moveVertical) {
                var move = new AxisEventData(system);
                move.moveDir = moveHorizontal ? (horizontal > 0 ? MoveDirection.Right : MoveDirection.Left)
                                              : (vertical > 0 ? MoveDirection.Up : MoveDirection.Down);
                ExecuteEvents.Execute(selected, move, ExecuteEvents.moveHandler);
                selected = system.currentSelectedGameObject;
                if (selected == null) {
                    return;
                }
            }
            var data = new BaseEventData(system);
            if (submitActionId >= 0 && player.GetButtonDown(submitActionId)) {
                ExecuteEvents.Execute(selected, data, ExecuteEvents.submitHandler);
            }
            if (cancelActionId >= 0 && player.GetButtonDown(cancelActionId)) {
                ExecuteEvents.Execute(selected, data, ExecuteEvents.cancelHandler);
            }
        }

        static int Push(Player player, int actionId) {
            if (actionId < 0) {
                return 0;
            }
            float value = player.GetAxis(actionId);
            return value >= 0.5f ? 1 : value <= -0.5f ? -1 : 0;
        }
    }
}
