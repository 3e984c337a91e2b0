using UnityEngine;

public class DestoryObject : MonoBehaviour {

    public float destoryTime;
    // Use this for initialization
    void Start () {
        // The object removes itself destoryTime seconds after it first becomes active; a value of
        // zero or less removes it at the end of the current frame.
        Destroy(this.gameObject, destoryTime);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
