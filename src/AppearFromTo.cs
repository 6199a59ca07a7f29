/*
 * Slides a UI element or transform from startPosition to endPosition over moveTransitionDuration,
 * and can fade a Graphic in at the same time. Progress is shaped first by SmoothStep and then by
 * the editor curve. Update does the work only while a move runs and disables the component when
 * the move ends; startMoving enables it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearFromTo : MonoBehaviour
{

    /////////////////////////////////////////////////////////////////////////
    // PARAMETERS:

    [SerializeField] private bool moveAtAwake = false;
    [SerializeField] private bool withOpacity = false;
    [SerializeField] private bool rectTransform = false;
    [SerializeField] private float fadeDuration = .5f;

    // A curve depicting the animation (set to preferred value in editor):
    [SerializeField] private AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    private bool move = false;
    private float moveTimer = 0f;
    public float moveTransitionDuration = 0.5f;

    public Vector3 startPosition;
    public Vector3 endPosition;

    /////////////////////////////////////////////////////////////////////////
    // METHODS:

    void Awake()
    {
        if (moveAtAwake)
        {
            this.transform.localPosition = startPosition;
            this.startMoving();
        }
        if (withOpacity)
        {
            // The zero-duration fade hides the graphic at once, so the second call fades it in
            // from transparent.
            this.GetComponent<Graphic>().CrossFadeAlpha(0, 0, true);
            this.GetComponent<Graphic>().CrossFadeAlpha(1, fadeDuration, false);
        }
    }

    void Update()
    {
        if (move)
        {
            moveTimer += Time.deltaTime;

            // The last frame still runs the code below, and SmoothStep clamps its input to 1, so
            // the object lands exactly on curve(1). For example, duration 0.5 and timer 0.25 give
            // SmoothStep(0.5) = 0.5, which is halfway with the default linear curve.
            if ((moveTimer / moveTransitionDuration) >= 1)
            { move = false; this.enabled = false; } // we're done. If we want it to start at a new position, set 'startPosition = transform.localPosition' first

            float position = curve.Evaluate(Mathf.SmoothStep(0f, 1f, moveTimer / moveTransitionDuration));

            if (rectTransform)
            {
                // Vector3.Lerp clamps its input, so curve values outside 0..1 cannot overshoot;
                // the result is converted to a Vector2 for anchoredPosition, dropping z.
                GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(startPosition, endPosition, position);
            }
            else
            {
                this.transform.localPosition = Vector3.Lerp(startPosition, endPosition, position);
            }
        }

    }

    public void setStartPositionRelative(Vector3 newPosition)
    {
        startPosition = this.transform.localPosition + newPosition;
    }

    public void setStartPosition(Vector3 newPosition)
    {
        startPosition = newPosition;
    }

    public void setEndPosition(Vector3 newPosition)
    {
        // Also resets the start to the current local position, so the next move begins where the
        // object is now.
        startPosition = this.transform.localPosition;
        endPosition = newPosition;
    }

    public void startMoving()
    {
        if (withOpacity)
            this.GetComponent<Graphic>().CrossFadeAlpha(1, fadeDuration, false);

        move = true;
        this.enabled = true;
        moveTimer = 0f;
    }

    public void setText(string text)
    {
        this.GetComponent<Text>().text = text;
    }

    public void reset()
    {
        if (withOpacity)
        {
            this.GetComponent<Graphic>().CrossFadeAlpha(0, 0, true);
        }
    }
}
