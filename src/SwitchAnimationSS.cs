/*
 * Same toggle-to-audio link as SwitchAnimation but for the AudioSource on BKManager; the
 * animator's On flag is true while that source is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchAnimationSS : MonoBehaviour
{
    public GameObject SwitchOn;
    public Animator animator;

    private Toggle t;
    public AudioSource audioSource;

    void Start()
    {
        t = GetComponent<Toggle>();
        t.isOn = GameObject.Find("BKManager").GetComponent<AudioSource>().enabled;
        this.animator.SetBool("On", GameObject.Find("BKManager").GetComponent<AudioSource>().enabled == false);
    }

    void Update()
    {

    }

    /// <summary>
    /// The bool argument is unused; t.isOn decides.
    /// </summary>
    public void isTag(bool on)
    {
        GameObject.Find("BKManager").GetComponent<AudioSource>().enabled = t.isOn;

        this.animator.SetBool("On", t.isOn == false);
    }
}
