/*
 * Fades an image and its material's _Alpha property in or out over 0.3 seconds, then hides it
 * after a fade out. fadeIn and fadeOut only reset the timer and set the direction. Update advances
 * the timer, writes the alpha to both the CanvasRenderer and the material, and deactivates both
 * objects one frame after a fade out ends.
 */
using UnityEngine;

public class FadeByMaterial : MonoBehaviour {

    private Material myMaterial;

    private bool _fadeIn = false;

    [SerializeField]
    CanvasRenderer myImage;

    bool desactivateNow = false;

    float animationDuration = 0.3f;
    /// <summary>
    /// Starts above animationDuration, so Update does nothing until a fade is requested.
    /// </summary>
    float animationTimer = 1;

    void Start()
    {
        myMaterial = GetComponent<UnityEngine.UI.Image>().material;
        myMaterial.SetFloat("_Alpha", 0);
        myImage.gameObject.SetActive(false);
        gameObject.SetActive(false);
        myImage.SetAlpha(0);
    }

    void Update()
    {
        // Deactivating here, a frame after alpha reaches zero, lets the last alpha write land
        // first; deactivating this object also stops Update.
        if (desactivateNow)
        {
            myImage.gameObject.SetActive(false);
            gameObject.SetActive(false);
            desactivateNow = false;
        }
        if (animationTimer < animationDuration)
        {
            animationTimer += Time.deltaTime;
            float _alpha = 0;
            if (_fadeIn)
            {
                // Mathf.Lerp clamps its factor, so a timer that overshoots 0.3 still yields
                // exactly 1 or 0.
                _alpha = Mathf.Lerp(0f, 1f, (animationTimer / animationDuration));
            }
            else
            {
                _alpha = Mathf.Lerp(1f, 0f, (animationTimer / animationDuration));
                if(animationTimer>= animationDuration)
                {
                    desactivateNow = true;
                }
            }
            myImage.SetAlpha(_alpha);
            myMaterial.SetFloat("_Alpha", _alpha);
        }
    }

    public void fadeIn()
    {
        myImage.SetAlpha(0);
        myImage.gameObject.SetActive(true);
        // Activates this object too, because Start and a finished fade out leave it inactive and
        // Update would not run.
        gameObject.SetActive(true);
        myMaterial.SetFloat("_Alpha", 0);
        _fadeIn = true;
        animationTimer = 0;
    }

    /// <summary>
    /// The objects stay visible during the fade out and are hidden only once it completes.
    /// </summary>
    public void fadeOut()
    {
        _fadeIn = false;

        animationTimer = 0;
    }

}
