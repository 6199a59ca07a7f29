/*
 * Displays a door whose glow color follows a Token and whose opacity fades in or out over 0.3
 * seconds, all drawn through the DoorGlow on doorBlock. Awake sets white and Start sets alpha 0,
 * so an active door fades in; hide reverses the fade without deactivating, and resetAlpha restarts
 * it. lighten and darken switch doorBlock's x scale between the normal and the narrow width.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    float alphaDuration = 0.3f;
    /// <summary>
    /// Counts up while shown and down while hidden; Update stops changing it once it passes the
    /// duration or drops to 0.
    /// </summary>
    float alphaTimer;
    public GameObject doorBlock;

    Token m_direction;
    Token m_color;

    float _defaultDoorScale = 0.08f;
    float _wrongDoorScale = 0.02f;

    public bool hidden;

    public static Color getDoorColor(Token _color)
    {
        // Tokens not listed keep this all-zero color, transparent black.
        Color currentColor = new Color();

        switch (_color)
        {
            case Token.blue:
                currentColor = new Color(0.1f, 0.48f, 0.95f);
                break;

            case Token.green:
                currentColor = new Color(0.3f, 0.74f, 0.16f);
                break;

            case Token.yellow:
                currentColor = new Color(0.95f, 1f, 0.17f);
                break;

            case Token.red:
                currentColor = new Color(1f, 0.23f, 0.23f);
                break;

            case Token.white:
                currentColor = new Color(1f, 1f, 1f);
                break;

            case Token.transparent:
                currentColor = new Color(0f, 0f, 0f, 0f);
                break;
        }
        return currentColor;
    }

    public static Color getDoorBlinkColor(Token _color)
    {
        Color blinkColor = new Color();

        switch (_color)
        {
            case Token.red:
            case Token.blue:
            case Token.yellow:
            case Token.green:
                // 80% of the way from white to the door color; red (1, 0.23, 0.23) becomes (1,
                // 0.384, 0.384).
                blinkColor = Color.Lerp(Color.white, getDoorColor(_color), 0.8f);
                break;

            case Token.white:
                blinkColor = new Color(1f, 1f, 1f, 0.4f);
                break;

        }
        return blinkColor;
    }

    public static Color getBlue()
    {
		return new Color(0.17f, 0.17f, 1f);
    }

    public static Color get()
    {
        return new Color(0.17f, 0.17f, 1f);

    }

    public void setDirection(Token direction)
    {
        m_direction = direction;
    }

    public Token getDirection()
    {
        return m_direction;
    }

    public void setColor(Token _color)
    {
        m_color = _color;
        // The glow gets the full-opacity color; Update sets the material alpha separately.
        doorBlock.GetComponent<DoorGlow>().setColor(getDoorColor(_color));
    }

    public Token getTokenColor()
    {
        return m_color;
    }

    void Awake()
    {
        setColor(Token.white);
    }

    void Start()
    {
        setMaterialAlphaForDoor(0.0f);
    }

    /// <summary>
    /// Fade alpha is multiplied by the color's own alpha, so a transparent door stays invisible.
    /// Example: at 0.15 s of 0.3, SmoothStep returns 0.5. The timer can overshoot the duration by
    /// one frame; SmoothStep clamps the fraction.
    /// </summary>
    void Update()
    {
        if (alphaTimer < alphaDuration && !hidden)
        {
            alphaTimer += Time.deltaTime;

            float alpha = Mathf.SmoothStep(0f, 1f, alphaTimer / alphaDuration);
            setMaterialAlphaForDoor(alpha * getDoorColor(getTokenColor()).a);

        }
        else if (alphaTimer > 0.0f && hidden)
        {
            alphaTimer -= Time.deltaTime;

            float alpha = Mathf.SmoothStep(0f, 1f, alphaTimer / alphaDuration);
            setMaterialAlphaForDoor(alpha * getDoorColor(getTokenColor()).a);

        }
    }

    public void resetAlpha()
    {
        // Restores the normal width and zeroes the timer, so the next frames fade in again unless
        // hidden.
        Vector3 currentScale = doorBlock.transform.localScale;
        currentScale.x = _defaultDoorScale;
        doorBlock.transform.localScale = currentScale;
        alphaTimer = 0.0f;
        setMaterialAlphaForDoor(0.0f);
        doorBlock.GetComponent<DoorGlow>().resetAlpha();
    }

    public void show()
    {
        hidden = false;
        gameObject.SetActive(true);
    }

    public void hide()
    {
        // Only flags the door; it stays active while Update fades it out.
        hidden = true;
    }

    public void setMaterialAlphaForDoor(float _alpha)
    {
        doorBlock.GetComponent<DoorGlow>().setMaterialAlphaForDoor(_alpha);
    }

    public void lighten()
    {
        Vector3 currentScale = doorBlock.transform.localScale;
        currentScale.x = _defaultDoorScale;
        doorBlock.transform.localScale = currentScale;
        doorBlock.GetComponent<DoorGlow>().lighten();
    }

    public void darken()
    {
        gameObject.SetActive(true);
        Vector3 currentScale = doorBlock.transform.localScale;
        currentScale.x = _wrongDoorScale;
        doorBlock.transform.localScale = currentScale;
    }
}
