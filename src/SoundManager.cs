/*
 * Persists across scene loads, counts down a review wait timer, and switches background music by
 * the active scene. isTitleScene records which switch comes next: while true, any scene other than
 * EasyMode, Start or DoubleGame plays the normal track at full volume; while false, DoubleGame or
 * EasyMode start pvp or battle from silence and fade in. A Start scene leaves the current track
 * playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour {
    public AudioClip normal;
    public AudioClip battle;
    public AudioClip pvp;

    AudioSource audioSource;
    public AudioClip BtnSE;
    bool isFadeIn, isTitleScene = true;

    public bool ReviewCountStart;
    public float ReviewWaitTime = 20f;
    private float ReviewTime;
    
	void Start () {
        ReviewTime = ReviewWaitTime;
        DontDestroyOnLoad(this);
       audioSource = GetComponent<AudioSource>();
	}

    void Update()
    {
        // Counts ReviewWaitTime down once ReviewCountStart is set, then clears the flag and rearms
        // the timer; TextAnimationController reads the flag.
        if (ReviewCountStart)
        {
            ReviewTime -= Time.deltaTime;
            if(ReviewTime <= 0)
            {
                ReviewTime = ReviewWaitTime;
                ReviewCountStart = false;
            }
        }
    }

    void FixedUpdate () {
        // Without an AudioSource there is nothing to play, so no music logic runs.
        if (!audioSource)
        {
            return;
       }
        if (isFadeIn)
        {
            if (audioSource.volume < 1.0f)
            {
                // Adds a third of the elapsed time per step, so a fade from 0 to 1 takes about 3
                // s.
                audioSource.volume += Time.deltaTime / 3f;
            }
            else
            {
                isFadeIn = false;
            }
        }

       if (isTitleScene)
        {
            if(SceneManager.GetActiveScene().name != "EasyMode")
            {
                if (SceneManager.GetActiveScene().name != "Start")
                {
                    if (SceneManager.GetActiveScene().name != "DoubleGame" && isTitleScene)
                    {
                        audioSource.volume = 1.0f;
                        isFadeIn = false;

                        audioSource.clip = normal;
                        audioSource.Play();
                        isTitleScene = false;
                    }
                }
            }
        }

        if (!isTitleScene)
        {
            if (SceneManager.GetActiveScene().name == "DoubleGame")
            {
                audioSource.volume = 0f;
                isFadeIn = true;

                audioSource.clip = pvp;
                audioSource.Play();
                isTitleScene = true;
            }
        }

        if (!isTitleScene)
        {
            if (SceneManager.GetActiveScene().name == "EasyMode")
            {
                audioSource.volume = 0f;
                isFadeIn = true;

                audioSource.clip = battle;
                audioSource.Play();
                isTitleScene = true;
            }
        }
    }
}
