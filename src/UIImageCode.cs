/*
 * Collects a code one value at a time, shows each value as a sprite, and blinks a caret under the
 * next slot. When every slot is filled, the code is compared with SUCCESS, and a PlayMaker FSM
 * event and a static event report the result. After timeToShowResult seconds without input, the
 * entry is cleared.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class UIImageCode : MonoBehaviour {
    public Image[] codes = new Image[0];
    public Sprite[] sprites = new Sprite[0];

    public int[] code = new int[0];
    public int[] SUCCESS = new int[] { 3, 2, 2, 3, 4, 3 };

    public PlayMakerFSM targetFSM;
    public string SendSuccessEvent =  "CodeSuccess";
    public string SendFailEvent = "CodeFailed";
    public string SendResetEvent = "CodeReset";
    public static event System.Action OnSuccessfulCode;
    public static event System.Action OnFailedCode;
    
    public RectTransform caret;
    [Range(0, 6)]
    public int caretPos;
    public float timeToShowResult = 2f;
    public FloatRange caretOnOffTime = new FloatRange(0.5f, 0.5f);
    public RectTransform negativeFeedback;

    float timer;
    float timeSinceLastInput;
    public void InsertValueAndStepCaret(int value) {
        // A value entered while the code is already full starts a fresh entry instead of writing
        // past the end.
        if (caretPos >= codes.Length) 
            Reset();
        // code must be at least as long as codes, or this index goes out of range.
        code[caretPos] = value;
        caretPos++;
        if (caretPos >= codes.Length) {
            if (ListUtils.ListEquals(code, SUCCESS)) {
                targetFSM.SendEvent(SendSuccessEvent);
                OnSuccessfulCode.CallSafe();
            } else {
                if (negativeFeedback != null) {
                    negativeFeedback.gameObject.SetActive(true);
                }
                targetFSM.SendEvent(SendFailEvent);
                OnFailedCode.CallSafe();
            }
        }
        // Update waits timeToShowResult seconds from this point before it clears a full code.
        timeSinceLastInput = 0;
    }
    void Reset() {
        for (int i = 0; i < code.Length; i++) {
            code[i] = 0;
        }
        caretPos = 0;
        if (negativeFeedback != null) {
            negativeFeedback.gameObject.SetActive(false);
        }
        targetFSM.SendEvent(SendResetEvent);
    }

    void Update() {
        timeSinceLastInput += Time.deltaTime;
        if (caretPos >= codes.Length && timeSinceLastInput > timeToShowResult) {
            Reset();
        }
        if (codes.Length == code.Length && sprites.Length > 0) {
            for (int i = 0; i < codes.Length; i++) {
                codes[i].sprite = sprites.GetClamped(code[i]);
            }
        }
        if (caret != null) {
            caret.anchoredPosition = caret.anchoredPosition.WithX(codes.GetClamped(caretPos).rectTransform.anchoredPosition.x);
            timer += Time.deltaTime;
            // The timer wraps every on-plus-off period; with 0.5 and 0.5, the caret shows for the
            // first 0.5 of each second and stays hidden once all slots are filled.
            timer %= (caretOnOffTime.from + caretOnOffTime.to);
            caret.gameObject.SetActive(caretPos < codes.Length && timer < caretOnOffTime.from);
        }
    }
}
