/*
 * Maps hp to a half-circle gauge: hp 100 fills 0.5 and turns the button -180° on z.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIrotate : MonoBehaviour {
    public Image img;
    public RectTransform button;

    public float hp;

	void Start () {

    }

    void Update()
    {
        float damage = hp / 100f * 180 / 360;

        img.fillAmount = damage;
        float angle = damage * 360;

        button.localEulerAngles = new Vector3(0, 0, -angle);
    }
}
