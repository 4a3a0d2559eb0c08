using UnityEngine;

public class ParticleColor : MonoBehaviour {
    public BottleSmash bottleSmash;
    private ParticleSystemRenderer ps;

    // Use this for initialization
    void Start() {
        ps = this.GetComponent<ParticleSystemRenderer>();
    }

    // Update is called once per frame
    void Update() {
        // Set every frame so the particle tint follows the bottle colour as it changes.
        ps.material.SetColor("_TintColor", bottleSmash.color);
    }
}
