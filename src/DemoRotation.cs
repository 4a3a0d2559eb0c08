using UnityEngine;

public class DemoRotation : MonoBehaviour {
    private BottleSmash BS;
    public float rotSpeed = 30;
    // Use this for initialization
    void Start() {
        BS = this.GetComponent<BottleSmash>();

    }

    // Update is called once per frame
    void Update() {
        // Turns at most rotSpeed degrees per second toward BS's direction, with up halfway between
        // the current up and world up.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion
                                                      .LookRotation(BS.GetRandomRotation(), (transform.up + Vector3.up).normalized), rotSpeed * Time.deltaTime);
    }
}
