/*
 * Zeroes the saved loseCounter at start; LoadScene activates the sl object.
 */
using UnityEngine;

public class LoGo : MonoBehaviour {
    public GameObject sl;
    // Use this for initialization
    void Start () {
        PlayerPrefs.SetInt("loseCounter", 0);
    }
	
	void LoadScene()
    {
        sl.SetActive(true);
    }

}
