/*
 * Runs the game-over text sequence: ScreenTouch pauses this animator and the GameOver animator
 * until the next mouse or touch press resumes both, and ShowEnabled ends it with either the review
 * window or the replay button.
 */
using UnityEngine;

public class TextAnimationController : MonoBehaviour {
    public GameObject GameOver;
    public GameObject RePlayButton;
    public GameObject PauseButton;
    public GameObject image;
    public GameObject ReviewWindowObj;

    bool cantouchScreen;

    void Update()
    {

        if (cantouchScreen)
        {
            if (Input.GetMouseButtonDown(0))
            {
                GetComponent<Animator>().speed = 1;
                GameOver.GetComponent<Animator>().speed = 1;
                cantouchScreen = false;
            }
        }

        
    }

    public void HeatPauseButton()
    {
        PauseButton.SetActive(false);
    }

    public void ShowText()
    {
        GameOver.gameObject.SetActive(true);
    }

    public void ScreenTouch()
    {
        this.GetComponent<Animator>().speed = 0;
        GameOver.GetComponent<Animator>().speed = 0;
        cantouchScreen = true;
    }

    public void ShowEnabled()
    {
        // Needs Review still 0 and either no running review countdown in the BGMManager's
        // SoundManager or a reviewloseCounter of exactly 4; Review 0 with counter 4 shows it even
        // mid-countdown.
        if ((PlayerPrefs.GetInt("Review") == 0 &&  GameObject.Find("BGMManager").GetComponent<SoundManager>().ReviewCountStart == false) 
            || (PlayerPrefs.GetInt("Review") == 0 && PlayerPrefs.GetInt("reviewloseCounter") == 4))
        {
            ReviewWindowObj.SetActive(true);
            PlayerPrefs.SetInt("reviewloseCounter", 0);
            Destroy(image);
        }
        else
        {
            RePlayButton.SetActive(true);
            Destroy(image);
        }
    }
}
