/*
 * Grows this object's scale from zero to a random size over timeToComplete seconds, then runs its
 * timer backwards to fade its own copy of the material to transparent, and destroys the object
 * once the timer is back at zero.
 */
using UnityEngine;

public class LiquidPool : MonoBehaviour {
    private float randomSize;
    private float currentTime;

    private bool fadingOut = false;

    public float minSize = 0.5f;
    public float maxSize = 1;
    public float timeToComplete = 0.5f;

    private MeshRenderer mr;
    private Material mat;

    private void Start() {
        transform.localScale = Vector3.zero;
        randomSize = UnityEngine.Random.Range(minSize, maxSize);
        mr = GetComponent<MeshRenderer>();
        mat = mr.material;
        // Instantiate makes a separate material for this object, so fading its alpha changes only
        // this renderer.
        mat = Instantiate(mat);
        mr.material = mat;
    }

    private void Update() {
        // The timer counts up while growing and down while fading, so the fade takes as long as
        // the growth.
        currentTime += Time.deltaTime * (!fadingOut ? 1 : -1);

        if (currentTime >= timeToComplete) {
            fadingOut = true;
        }
        if (fadingOut) {
            // Alpha follows the falling timer: with timeToComplete 0.5 and currentTime 0.25, alpha
            // is 0.5.
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, Mathf.Lerp(0, 1, currentTime / timeToComplete));
        }
        else {
            transform.localScale = Vector3.one * Mathf.Lerp(0, randomSize, currentTime / timeToComplete);
        }
        if (fadingOut && currentTime <= 0) {
            Destroy(transform.gameObject);
        }
    }
}
