/*
 * A Selectable that reports how long it has been held and fires a completion event once the hold
 * reaches holdDuration. A hold can come from pointer events (polled touch on iPhone), from the UI
 * submit input read through RewiredInput, or from the fakeInputDown flag. While any of these is
 * down, Update adds frame time and raises onHeldDown with the total. onComplete fires once when
 * the total crosses the duration. After release, the total fades toward zero at
 * fadeSpeedMultiplier per second, still raising onHeldDown, or resets at once if the multiplier is
 * zero or less.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [AddComponentMenu("UI/PressAndHoldButton", 31)]
    public class PressAndHoldButton : Selectable, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
        [HeaderAttribute("Animation")]
        [DefaultSelfAttribute]
        public Animator buttonAnimator;
        /// <summary>
        /// Animator parameter ids: the bool is true while any hold source is down, and the float
        /// carries hold progress from 0 to 1.
        /// </summary>
        [AnimatorParamater(AnimatorControllerParameterType.Bool)] public int animBoolPressed;
        [AnimatorParamater(AnimatorControllerParameterType.Float)] public int animFloatHoldDurationNormalised;




        [Header("Events")]
        [SerializeField]
        private ButtonHeldEvent m_onComplete;
        [SerializeField]
        private ButtonHeldEvent m_onHold;

        [Header("Hold Settings")]

        [SerializeField]
        private float m_holdDuration = 1f;



        /// <summary>
        /// Hold seconds removed per second after release; zero or less disables fading, so a
        /// release resets the hold immediately.
        /// </summary>
        [SerializeField]
        private float m_fadeSpeedMultiplier;

        public bool disableInteractionWhenInputManagerBlocked;
        public bool fakeInputDown;
        /// <summary>
        /// When set, a hold must begin with a fresh press, so a submit key or iPhone touch that is
        /// already down is ignored until it is pressed again.
        /// </summary>
        public bool requiresInitialDownPress;

        /// <summary>
        /// The pointer and submit sources are tracked separately; holdTime is the accumulated hold
        /// in seconds and survives release while it fades.
        /// </summary>
        bool isPointerDown;
        bool isInputDown;
        float holdTime;

        public ButtonHeldEvent onComplete {
            get {
                return m_onComplete;
            }
            set {
                m_onComplete = value;
            }
        }

        public ButtonHeldEvent onHeldDown {
            get {
                return m_onHold;
            }
            set {
                m_onHold = value;
            }
        }

        public float holdDuration {
            get {
                return m_holdDuration;
            }
            set {
                m_holdDuration = value;
            }
        }

        public float fadeSpeedMultiplier {
            get {
                return m_fadeSpeedMultiplier;
            }
            set {
                m_fadeSpeedMultiplier = value;
            }
        }

        /// <summary>
        /// Listeners receive the button and the current hold time in seconds.
        /// </summary>
        [System.Serializable] public class ButtonHeldEvent : UnityEvent<PressAndHoldButton, float> {}

        protected PressAndHoldButton() {}

        /// <summary>
        /// Reporting the carried-over hold time at once means a press during fading resumes from
        /// the faded value rather than from zero.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData) {
            if (IsInteractable()) {
                base.OnPointerDown(eventData);
                isPointerDown = true;
                UpdateHeld(holdTime);
            }
        }

        public override void OnPointerUp(PointerEventData eventData) {
            base.OnPointerUp(eventData);
            EndHold();
        }

        public override void OnPointerExit(PointerEventData eventData) {
            base.OnPointerExit(eventData);
            EndHold();
        }

        public override void OnDeselect(BaseEventData eventData) {
            base.OnDeselect(eventData);
            EndHold();
        }

        /// <summary>
        /// Setting requiresInitialDownPress means a submit key, or a touch on iPhone, that is still
        /// down must be released and pressed again before holding resumes; holdTime is left as it
        /// is.
        /// </summary>
        public void ResetAndRequireDownPress() {
            requiresInitialDownPress = true;
            isInputDown = false;
            isPointerDown = false;
        }

        /// <summary>
        /// Both sources are cleared. The hold time is kept for FadeHold to wind down, unless
        /// nothing was held or fading is off; in that case it resets and the visual state returns
        /// to Normal now.
        /// </summary>
        void EndHold() {
            isPointerDown = false;
            isInputDown = false;

            if (holdTime <= 0f || m_fadeSpeedMultiplier <= 0f) {
                holdTime = 0f;
                DoStateTransition(SelectionState.Normal, false);
            }
        }


        /// <summary>
        /// On each frame with no source down, holdTime drops by deltaTime × fadeSpeedMultiplier,
        /// clamped at zero; 0.8 s held with a multiplier of 2 empties in 0.4 s. Once it is zero,
        /// the next call returns the state to Normal.
        /// </summary>
        void FadeHold() {

            if (holdTime <= 0f || m_fadeSpeedMultiplier <= 0f) {
                holdTime = 0f;
                DoStateTransition(SelectionState.Normal, false);

            } else {
                holdTime = Mathf.Max(0f, holdTime - Time.deltaTime * m_fadeSpeedMultiplier);
                UpdateHeld(holdTime);
            }
        }

        /// <summary>
        /// When disableInteractionWhenInputManagerBlocked is set, interaction is also refused while
        /// InputManager reports input blocked.
        /// </summary>
        public override bool IsInteractable() {

            if (disableInteractionWhenInputManagerBlocked && InputManager.IsInputBlocked()) {
                return false;
            }

            return base.IsInteractable();
        }

        void Update() {

            // On iPhone, pointer state is polled from mouse button 0 every frame and overrides
            // what pointer events set. With requiresInitialDownPress and no current press, only a
            // press that begins this frame counts.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                if (isPointerDown == false && requiresInitialDownPress) {
                    isPointerDown = IsInteractable() && Input.GetMouseButtonDown(0);
                } else {
                    isPointerDown = IsInteractable() && Input.GetMouseButton(0);
                }
            }

            // Submit starts a hold only while playing, interactable and not already holding: with
            // requiresInitialDownPress it needs a press this frame, otherwise any ongoing press.
            // The hold ends when submit is released or the button stops being interactable.
            if (Application.isPlaying && IsInteractable() && isInputDown == false) {
                if ((requiresInitialDownPress && RewiredInput.instance.GetUISubmitDown()) || (requiresInitialDownPress == false && RewiredInput.instance.GetUISubmitTimePressed() > 0f)) {
                    isInputDown = true;
                    DoStateTransition(SelectionState.Pressed, false);
                }
            } else if (isInputDown) {
                if (RewiredInput.instance.GetUISubmitTimePressed() <= 0f || IsInteractable() == false) {
                    isInputDown = false;
                }
            }

            bool fakeDown = IsInteractable() && fakeInputDown;

            if (isPointerDown || isInputDown || fakeDown) {

                // hasCompleted is read before this frame's time is added, so onComplete fires only
                // on the frame that first crosses holdDuration. With a duration of 1, holdTime
                // 0.98 and a delta of 0.03, it fires once at 1.01, and later frames do not repeat
                // it.
                bool hasCompleted = holdTime >= m_holdDuration;

                holdTime += Time.deltaTime;

                UpdateHeld(holdTime);

                if (holdTime >= m_holdDuration && !hasCompleted) {
                    CompleteHold(holdTime);
                }
            } else {
                FadeHold();
            }

            if (Application.isPlaying) {
                // Progress is holdTime / holdDuration clamped to 0–1, so 0.5 s into a 2 s hold
                // sends 0.25.
                AnimationUtils.SafeSetBool(buttonAnimator, animBoolPressed, isPointerDown || isInputDown ? true : fakeDown);
                AnimationUtils.SafeSetFloat(buttonAnimator, animFloatHoldDurationNormalised, Mathf.Clamp01(holdTime / m_holdDuration));
            }
        }

        void UpdateHeld(float holdTime) {
            m_onHold.Invoke(this, holdTime);
        }

        void CompleteHold(float holdTime) {
            m_onComplete.Invoke(this, holdTime);
        }

    }
}
