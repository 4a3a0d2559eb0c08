/*
 * Every timeout seconds, swaps the bottle's color between Color1 and Color2 and refills the liquid
 * level to 1.
 */
using UnityEngine;

public class ResetColors : MonoBehaviour {
	public LiquidVolumeAnimator LVA;
    private float tReset;
    public float timeout = 5f;
    public BottleSmash BS;
    public Color Color1, Color2;
    // Use this for initialization
    void Start() {
        // The starting timeout is kept here because timeout itself is counted down.
        tReset = timeout;
    }

    // Update is called once per frame
    void Update() {
        timeout -= Time.deltaTime;
        if (timeout <= 0) {
            if (BS.color == Color1) {
                BS.color = Color2;
            } else {
                BS.color = Color1;
            }
			LVA.level = 1;
            timeout = tReset;
        }
    }
}
