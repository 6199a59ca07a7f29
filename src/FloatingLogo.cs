/*
 * Bobs the transform up and down along local z and, when asked, lifts it away while fading the
 * parent sprite out. While floating, Update records the current time and height every frame, so a
 * disappearance starts from wherever the logo is. After 0.4 seconds the flag clears and floating
 * resumes, with the alpha left at zero until resetAlpha.
 */
using UnityEngine;

public class FloatingLogo : MonoBehaviour {

    public bool disapear = false;

    float disHeightStart;

    float startTime;
    float duration = 3.0f;
    float heightPositionFactor = 0.1f;
    float heightPosition = 0.7f;

    float disDuration = 0.4f;
    float disHeightEnd = 1.5f;

	// Update is called once per frame
	void Update ()
    {
        if (!disapear)
        {
            startTime = Time.time;
            disHeightStart = this.transform.localPosition.z;
            // PingPong over 3 seconds moves the height from 0.7 to 0.8 and back.
            float t = Mathf.PingPong(Time.time, duration) / duration;
            this.transform.localPosition = new Vector3(0, 0, heightPosition + (t * heightPositionFactor));
        }
        else if (disapear)
        {
            // At 0.2 seconds t is 0.5, halfway from the recorded height to 1.5 and from full to
            // half alpha.
            float t = (Time.time - startTime) / disDuration;
            this.transform.localPosition = new Vector3(0, 0, Mathf.SmoothStep(disHeightStart, disHeightEnd, t));
            // GetComponentInParent checks this object first, then its ancestors.
            Color _col = this.GetComponentInParent<SpriteRenderer>().color;
            this.GetComponentInParent<SpriteRenderer>().color = new Color(_col.r,_col.g,_col.b, Mathf.SmoothStep(1f, 0f, t));
            if (t >= 1)
                disapear = false;

        }
	}

    public void resetAlpha()
    {
        Color _col = this.GetComponentInParent<SpriteRenderer>().color;
        this.GetComponentInParent<SpriteRenderer>().color = new Color(_col.r, _col.g, _col.b,1f);
    }

    public void makeDisappear()
    {
        disapear = true;
    }
}
