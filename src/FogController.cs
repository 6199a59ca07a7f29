/*
 * Tints a background image and a fog sprite's material with the selected world's colours, blending
 * to a new world's colours over 0.3 seconds. switchColor snapshots the current colours as the
 * blend start and enables the component. Update feeds updateColor the elapsed fraction and, after
 * a final full step, disables itself.
 */
using UnityEngine;

public class FogController : MonoBehaviour {

    private Color _currentColor = new Color(1, 1, 1, 0);
    private Color _imagesColor;

    public UnityEngine.UI.Image _background;
    private Color _backgroundColor;

    float changeTimer;
    float changeDuration = 0.3f;

    bool changing;

    int selectedWorld;

    public SpriteRenderer _animatedFog;

    // Use this for initialization
    void Start () {
        // A negative stored world falls back to world 0.
        if (LevelData.si_selectedWorld > -1) {
            selectedWorld = LevelData.si_selectedWorld;
        } else
            selectedWorld = 0;
        _backgroundColor = _background.color;
        _imagesColor = _currentColor;
        this.enabled = true;
        // With t at 1 the Lerp returns the target colours, so the world's colours are applied at
        // once.
        updateColor(1);

    }
	
	// Update is called once per frame
	void Update () {

        if (changing)
        {
            changeTimer += Time.deltaTime;
            if (changeTimer >= changeDuration)
            {
                updateColor(1);
                changing = false;
                this.enabled = false;
            }
            else
            {
                // For example, 0.15 seconds into a change gives t = 0.5, halfway between the old
                // and new colours.
                updateColor(changeTimer / changeDuration);
            }
        }
    }

    public void updateColor(float t)
    {
        // Index 2 of the world's colour list tints the fog and index 1 the background.
        _currentColor = Color.Lerp(_imagesColor, LevelData.getLevelColors(selectedWorld)[2], t);
        _background.color = Color.Lerp(_backgroundColor,LevelData.getLevelColors(selectedWorld)[1], t);

        _animatedFog.material.SetColor("_Color", _currentColor);
    }

    public void switchColor(int level = 0)
    {
        changing = true;
        this.enabled = true;
        changeTimer = 0;
        // Starting from the colours now shown lets a switch that interrupts another one continue
        // smoothly.
        _backgroundColor = _background.color;
        _imagesColor = _currentColor;

        selectedWorld = level;
    }
}
