/*
 * Builds a centred row with one indicator per unlocked world and highlights the current world.
 * Each indicator carries two CrossFadeAlpha components. changeWorld, showAll and hideAll fade
 * these in and out, so the current world shows the second one while the others show the one
 * GetComponent returns. Start must run before the other methods, which index _indicators by world.
 */
using UnityEngine;
using System.Collections.Generic;

public class Indicator : MonoBehaviour {

    private int worldNumber;
    public GameObject _indicator;
    float _spaceIndicator = 20.0f;
    float _indicatorPosY = 48.0f;

    List<GameObject> _indicators;

    void Start()
    {
        worldNumber = LevelData.getUnlockedWorld().Length;

        // Centres the row: with 3 worlds firstPos is 3*20/2-10 = 20, giving x = -20, 0 and 20.
        float firstPos = worldNumber * _spaceIndicator / 2.0f - 10.0f;

        _indicators = new List<GameObject>();

        for (int i = 0; i < worldNumber; i++)
        {
            _indicators.Add((GameObject)Instantiate(_indicator, new Vector3(-firstPos + i * _spaceIndicator, _indicatorPosY, 0), Quaternion.identity));
            _indicators[i].transform.SetParent(transform, false);
            _indicators[i].GetComponents<CrossFadeAlpha>()[0].instantHide(true);
            _indicators[i].GetComponents<CrossFadeAlpha>()[1].instantHide(true);
        }
    }

    public void changeWorld(int _previous, int _current)
    {
        // When the index did not change, only the current indicator is updated; there is no
        // previous one to swap back.
        if (_previous != _current)
        {
            _indicators[_previous].GetComponent<CrossFadeAlpha>().show(0.3f);
            _indicators[_previous].GetComponents<CrossFadeAlpha>()[1].fadeHide(true, 0.3f);

        }
        _indicators[_current].GetComponent<CrossFadeAlpha>().fadeHide(true, 0.3f);
        _indicators[_current].GetComponents<CrossFadeAlpha>()[1].show(0.3f);
    }

    public void hideAll()
    {
        for (int i = 0; i < worldNumber; i++)
        {
            _indicators[i].GetComponents<CrossFadeAlpha>()[1].fadeHide(true, 0.1f);
            _indicators[i].GetComponent<CrossFadeAlpha>().fadeHide(true, 0.1f);
        }
    }

    public void showAll(int _current = 0)
    {
        for (int i = 0; i < worldNumber; i++)
        {
            if(i == _current)
            {
                _indicators[i].GetComponents<CrossFadeAlpha>()[1].show(0.3f);
            }
            else
            {
                _indicators[i].GetComponent<CrossFadeAlpha>().show(0.3f);
            }
        }
    }

}
