using UnityEngine;

public class CollisionFeedback : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnCollisionEnter(Collision collision)
    {
        // Only objects tagged Ground trigger a vibration; other collisions do nothing.
        if(collision.gameObject.tag == "Ground")
            Utils.Vibrate(10);
    }
}
