/*
 * Tracks the highest y the player has reached and shows it with two decimals; Player reads
 * playerPosY and num at death.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointController : MonoBehaviour 
{
	Text point;
    public float playerPosY;
    public Transform Player;
    public int num;
    public float PointEasy;
    public float PointNormal;
	
	// Use this for initialization
	void Start () 
	{
		point = GetComponent<Text>();
		point.text = "000";
        playerPosY = Player.transform.position.y;
	}
	
	void FixedUpdate () 
	{
        float playerY;

        playerY = Player.transform.position.y;
        // Only new highs update, so the text stays 000 until the start height is passed.
        if (playerY > playerPosY)
        {
            playerPosY = playerY;
            point.text = playerPosY.ToString("f2");
        }
	}
}
