/*
 * Keeps the sibling UI Text showing the translation of ms_translationKey. It rewrites the text on
 * Awake, on Start, on every inspector edit, and whenever refresh is called after a language
 * change.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class UITextTranslation : MonoBehaviour
{
    [System.NonSerialized]
    private Text mtxt_linkedText;   // Cached component we want to translate (ie: for a label it would be a UI.Text)

    public string ms_translationKey;   // Translation key to use from the component

    private void Awake()
    {
        replaceTextWithTranslation();
    }

    private void Start()
    {
        replaceTextWithTranslation();
    }


    private void OnValidate()
    {
        replaceTextWithTranslation();
    }

    /// <summary>
    /// Replace the text on the UI Text Component of the gameObject and replaces it with the text corresponding to 
    /// ms_translationKey.
    /// </summary>
    private void replaceTextWithTranslation()
    {
        // Fetched on first use and then cached, so whichever of the four entry points runs first
        // needs no separate setup.
        if (!mtxt_linkedText)
        {
            mtxt_linkedText = GetComponent<Text>();
        }
				
		string translatedText = i18n.t(ms_translationKey);  // Translate

        mtxt_linkedText.text = translatedText;
    }

	public void refresh()
	{
		replaceTextWithTranslation ();
	}
}
