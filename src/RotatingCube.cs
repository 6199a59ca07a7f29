/*
 * Animates one spinning indicator cube tied to a direction. It idles with a steady spin and a
 * small vertical bob. After makeAppear it fades in while its spin slows; after makeDisappear it
 * rises, fades out and spins faster. Update picks the state from the appear and disappear flags,
 * and startTime, taken on idle frames and on makeAppear, marks the start of the next animation.
 * Color changes go to the per-renderer materials cached in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotatingCube : MonoBehaviour {

    public bool disappear = false;
    public bool appear = false;
    public bool visible = true;

    public Token direction;
    public float rotationSpeed = 80f;
    private float rotation = 0f;

    public MeshRenderer arrowDown = null;
    public List<MeshRenderer> meshes;
    /// <summary>
    /// Renderer.material gives each renderer its own material instance, so tinting these leaves the
    /// shared asset untouched. rotMat[0] supplies the rgb kept during fades, so meshes must not be
    /// empty.
    /// </summary>
    private List<Material> rotMat = new List<Material>();

    private float duration = 0.4f;
    private float heightDisplacement = 0.05f;
    private float heightPosition = 0.75f;

    private float disappearDuration = 0.4f;
    private float disappearHeightStart;
    /// <summary>
    /// The fade-out starts from the height captured in the last idle frame and rises to 1.
    /// </summary>
    private float disappearHeightEnd = 1;

    private float startTime;

    void Awake()
    {
        for (int i = 0; i < meshes.Count; i++)
        {
            rotMat.Add(meshes[i].material);
        }
        heightDisplacement = 0.05f;
        duration = 0.4f;
        transform.localPosition = new Vector3(transform.localPosition.x, heightPosition, transform.localPosition.z);
    }

    void Update()
    {
        if (disappear)//disappear
        {
            // Runs over half of disappearDuration, 0.2 s by default. The spin multiplier climbs
            // from 3 to 10 while alpha falls from 1 to 0.
            float t = (Time.time - startTime) / (disappearDuration / 2);
            float height = Mathf.SmoothStep(disappearHeightStart, disappearHeightEnd, t);
            transform.localPosition = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
            Color colorTempon = rotMat[0].color;
            changeRotMatColor(new Color(colorTempon.r, colorTempon.g, colorTempon.b, Mathf.SmoothStep(1, 0, t)));
            rotation += Time.deltaTime * rotationSpeed * Mathf.SmoothStep(3, 10, t);
            // Sets the world rotation about the vertical axis only, independent of the parent's
            // rotation.
            transform.rotation = Quaternion.Euler(0, rotation, 0);
            if (t >= 1)
            {
                // The object stays active at alpha 0, so it keeps spinning unseen in the idle
                // branch.
                disappear = false;
                startTime = Time.time;
                visible = false;
            }
        }
        else if(appear)//appear
        {
            // Appearing takes the full 0.4 s, with the spin multiplier easing from 10 down to 3.
            float t = (Time.time - startTime) / disappearDuration;
            Color colorTempon = rotMat[0].color;
            changeRotMatColor(new Color(colorTempon.r, colorTempon.g, colorTempon.b, Mathf.SmoothStep(0, 1f, t)));
            rotation += Time.deltaTime * rotationSpeed * Mathf.SmoothStep(10, 3, t);
            transform.rotation = Quaternion.Euler(0, rotation, 0);
            transform.localPosition = new Vector3(transform.localPosition.x, getTimedHeight(), transform.localPosition.z);
            if (t >= 1)
            {
                appear = false;
                startTime = Time.time;
                // Forces alpha to exactly 1 at the end.
                changeRotMatColor(new Color(colorTempon.r, colorTempon.g, colorTempon.b, 1f)); 
                visible = true;
            }
        }
        else
        {
            rotation += Time.deltaTime * rotationSpeed;
            transform.rotation = Quaternion.Euler(0, rotation, 0);

            // startTime and disappearHeightStart are refreshed on each idle frame, so a later
            // makeDisappear starts from that moment and from the current height.
            startTime = Time.time;
            disappearHeightStart = transform.localPosition.y;
            float height = getTimedHeight();
            transform.localPosition = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
        }
    }

    private float getTimedHeight()
    {
        // PingPong over a duration of 0.4 makes the offset go 0.05, then 0, then 0.05 over 0.8 s,
        // so the height stays between 0.75 and 0.8.
        float increment = Mathf.SmoothStep(0, heightDisplacement, 1 - Mathf.PingPong(Time.time, duration) / duration);
        return heightPosition + increment;
    }

    public void changeRotMatColor(Color color)
    {
        for(int i = 0; i < rotMat.Count; i++)
        {
            rotMat[i].color = color;
        }
    }

    public void hide()
    {
        Color colorTempon = rotMat[0].color;
        visible = false;
        // Deactivating the object also stops Update until makeAppear activates it again.
        gameObject.SetActive(false);
        changeRotMatColor(new Color(colorTempon.r, colorTempon.g, colorTempon.b, 0));
    }
    public void makeDisappear()
    {
        disappear = true;
        appear = false;
    }
    public void makeAppear()
    {
        gameObject.SetActive(true);
        startTime = Time.time;
        appear = true;
        disappear = false;
    }

	public void setColor(Token color)
	{
		// Every color is written with alpha 0, and makeAppear fades it in later. Tokens without a
		// case leave the color unchanged.
		switch (color)
		{
			case Token.red:
				changeRotMatColor(new Color(0.94f, 0.2f, 0.2f, 0));
				break;
			case Token.blue:
				changeRotMatColor(new Color(0.09f, 0.48f, 0.87f, 0));
				break;
			case Token.yellow:
				changeRotMatColor(new Color(0.96f, 0.9f, 0.12f, 0));
				break;
			case Token.green:
				changeRotMatColor(new Color(0f, 0.85f, 0.25f, 0));
				break;
			case Token.white:
				changeRotMatColor(new Color(1f, 1f, 1f, 0));
				break;
		}
	}

}
