/*
 * Fades a CanvasGroup between transparent and opaque over _totalTime seconds after an optional
 * delay, then sets the GameObject active or inactive to match the direction. hide and show only
 * set up the fade and re-enable this component. Update does the work and disables the component
 * when the fade ends, so an idle panel does no per-frame work. interactable switches at the start
 * of either fade.
 */
using UnityEngine;

public class PanelAlpha : MonoBehaviour {

    bool _animate = false;
    float _start = 0f;
    float _spendTime;
    float _end = 1f;

    bool _setActive;

    float delay;

    [SerializeField] float _totalTime = 0.5f;

    // Update is called once per frame
    void Update()
    {

        if(_animate && delay <= 0)
        {
            _spendTime += Time.deltaTime;
            // Mathf.SmoothStep clamps the fraction, so the final frame lands exactly on _end even
            // when _spendTime overshoots _totalTime.
            GetComponent<CanvasGroup>().alpha = Mathf.SmoothStep(_start, _end, (_spendTime / _totalTime));
            if(_spendTime >= _totalTime)
            {
                _animate = false;
                gameObject.SetActive(_setActive);
                enabled = false;
            }
        }else if (delay > 0)
        {
            delay -= Time.deltaTime;
        }

    }

    public bool isHidden()
    {
        return GetComponent<CanvasGroup>().alpha == 0;
    }

    public void hide(float _delay = 0f)
    {
        delay = _delay;
        enabled = true;
        _end = 0;
        _start = 1f;
        _spendTime = 0;
        _animate = true;
        _setActive = false;
        GetComponent<CanvasGroup>().interactable = false;
    }

    public void hideNow()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        gameObject.SetActive(false);
        GetComponent<CanvasGroup>().interactable = false;
    }

    public void show(float _delay = 0f)
    {
        delay = _delay;
        enabled = true;
        gameObject.SetActive(true);
        _end = 1f;
        _start = 0f;
        _spendTime = 0;
        _animate = true;
        _setActive = true;
        GetComponent<CanvasGroup>().interactable = true;
    }

    public void showNow()
    {
        GetComponent<CanvasGroup>().alpha = 1f;
        gameObject.SetActive(true);
        GetComponent<CanvasGroup>().interactable = true;
    }
}
