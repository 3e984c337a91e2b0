using UnityEngine;

/// <summary>
/// The main camera's script: rises with the player and never goes down, and lets the generator
/// spawn the next batch when the top of the view nears the top of the last one.
/// </summary>
public class CameraController : MonoBehaviour {

    public Transform target;
    public LevelGenerator levelGenerator;
    // How far below the last batch's top the view's top may come before the next batch.
    public float spawnDistance = 5f;

	void Update () {
        if (target.position.y > transform.position.y)
        {
            transform.position = new Vector3(transform.position.x, target.position.y, transform.position.z);
        }
        if (transform.position.y + GetComponent<Camera>().orthographicSize + spawnDistance > levelGenerator.saveNumber)
        {
            levelGenerator.canDo = true;
        }
	}
}
