/*
 * Bounces any colliding body that has a Rigidbody2D by setting its upward speed, spawns an effect
 * just below it, and plays the jump sound at most once per 0.3 s.
 */
using System.Collections;
using UnityEngine;

public class Platform : MonoBehaviour {
    public GameObject effectObject;

    public float jumpForce = 10.0f;
    Rigidbody2D rb;
    bool canHit = true;

	// Use this for initialization
	void Start () {
		
	}

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        rb = collisionInfo.collider.GetComponent<Rigidbody2D>();

        if (rb != null)
        {
            if (canHit)
            {
                // Assumes the colliding object carries both an AudioSource and a Player component.
                collisionInfo.gameObject.GetComponent<AudioSource>().PlayOneShot(collisionInfo.gameObject.GetComponent<Player>().JumpSound);
                canHit = false;
                StartCoroutine("CanHitToTrue");
            }
            Instantiate(effectObject, collisionInfo.transform.position - new Vector3(0, 0.2f, 0), Quaternion.identity);
            Vector2 velocity = rb.velocity;
            // Upward speed is jumpForce scaled by the player's KutuPower: 10 × 1.5 gives 15.
            velocity.y = jumpForce * collisionInfo.gameObject.GetComponent<Player>().KutuPower;
            rb.velocity = velocity;

        }
    }

    IEnumerator CanHitToTrue()
    {
        yield return new WaitForSeconds(0.3f);
        canHit = true;
    }

}
