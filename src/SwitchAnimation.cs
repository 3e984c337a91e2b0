/*
 * Ties a toggle to whether the BGMManager's AudioSource is enabled, and sets the animator's On
 * flag to the inverse, so On is true while the music is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchAnimation : MonoBehaviour {

    public GameObject SwitchOn;
    public Animator animator;

    private Toggle t;
    public AudioSource audioSource;

    void Start()
    {
        t = GetComponent<Toggle>();
        // The toggle and the animator follow whether the BGMManager's AudioSource is enabled.
        t.isOn = GameObject.Find("BGMManager").GetComponent<AudioSource>().enabled;
        this.animator.SetBool("On", GameObject.Find("BGMManager").GetComponent<AudioSource>().enabled == false);
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Ignores its argument and reads the toggle's current state.
    /// </summary>
    public void isTag(bool on)
    {
        GameObject.Find("BGMManager").GetComponent<AudioSource>().enabled = t.isOn;

        this.animator.SetBool("On", t.isOn == false);
    }

}
