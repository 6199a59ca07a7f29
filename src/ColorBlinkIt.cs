/*
 * Starts an endless one-second blink from white to transparent on each Text of this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorBlinkIt : MonoBehaviour
{

    void Start()
    {
        Text[] texts = GetComponents<Text>();

        foreach (Text text in texts)
        {
            ColorBlinker.blink(text, Color.white, new Color(1, 1, 1, 0), 1f);
        }
    }
}
