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
        // The toggle follows whether the BGMManager object is active, and the animator follows
        // whether its AudioSource is enabled.
        t.isOn = GameObject.Find("BGMManager").GetComponent<AudioSource>().gameObject.activeSelf;
        this.animator.SetBool("On", GameObject.Find("BGMManager").GetComponent<AudioSource>().enabled == false);
    }

    void Update()
    {
        
    }

    public void isTag(bool on)
    {
        // Reads t.isOn and ignores the argument.
        GameObject.Find("BGMManager").GetComponent<AudioSource>().enabled = t.isOn;

        this.animator.SetBool("On", t.isOn == false);
    }

}
