using UnityEngine;

/// <summary>
/// A platform that breaks away on its own: it removes itself after KireruTime seconds, and the
/// count holds while TimeStop is set.
/// </summary>
public class KireruAuto : MonoBehaviour {

    public float KireruTime = 10f;
    public bool TimeStop;

	void Update () {
        if (TimeStop)
        {
            return;
        }
        KireruTime -= Time.deltaTime;
        if (KireruTime <= 0)
        {
            Destroy(gameObject);
        }
	}
}
