/*
 * Plays a one-shot UI pulse. After animate is called, the RectTransform waits animationDelay
 * seconds at growStartScale, then grows square to growEndScale over animationDuration seconds.
 * Meanwhile the Image fades from opaque white to fully transparent, and at the end the size and
 * colour snap to their final values and the animation stops.
 */
using UnityEngine;

public class GrowAndDisapear : MonoBehaviour {
    
    private bool growing = false;
    private float animationDuration = 0.3f;
    /// <summary>
    /// Starts above delay plus duration; animate resets it to zero for each run.
    /// </summary>
    private float animationTimer = 13.0f;
    private float animationDelay = 0.5f;

    [SerializeField]
    private float growEndScale = 33.5f;
    [SerializeField]
    private float growStartScale = 23.5f;



    void Awake()
    {
        // initialize background color
        GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }


    void Update()
    {
        // Growing branch
        if (growing)
        {
            // Measured before this frame's increment, so the frame that reaches the full duration
            // still runs the grow branch and the snap to the end state happens on the next frame.
            float easePowTimer = Mathf.Clamp(animationTimer-animationDelay, 0.0f, animationDuration);

            // Grow branch
            if (easePowTimer < animationDuration)
            {
                animationTimer += Time.deltaTime;
                
                float normalizedProgression = Mathf.Clamp(animationTimer-animationDelay, 0.0f, animationDuration)/animationDuration;
                // Example with the defaults: at timer 0.65 the progression is (0.65-0.5)/0.3 = 0.5
                // and SmoothStep gives 0.5, so width and height are 28.5 and alpha is 0.5.
                float factor = Mathf.SmoothStep(0.0f, 1.0f, normalizedProgression);
                
                GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(growStartScale, growEndScale, factor));
                GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Lerp(growStartScale, growEndScale, factor));


                // During the delay the clamp is zero and the colour is left alone, so the image
                // stays transparent until growth begins, then appears nearly opaque and fades out.
                if (Mathf.Clamp(animationTimer-animationDelay, 0.0f, animationDuration) != 0)
                {
                    GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), factor);
                }
            }
            // Finish to grow
            else
            {
                GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(growStartScale, growEndScale, 1.0f));
                GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Lerp(growStartScale, growEndScale, 1.0f));

                GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
                
                growing = false;
            }
        }
    }

    public void animate()
    {
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, growStartScale);
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, growStartScale);

        gameObject.SetActive(true);

        animationTimer = 0;
        growing = true;
    }


}
