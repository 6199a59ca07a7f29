/*
 * Colours a set of door planes and makes them pulse. setColor stores a base colour and paints
 * every plane's material with it. lighten starts a ColorBlinker pulse between that base colour and
 * _blinkColor, replacing any running one, and resetAlpha stops the pulse and repaints the base
 * colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorGlow : MonoBehaviour 
{
	public List<GameObject>_doorPlanes;

	private ColorBlinker.ColorBlinkHandle m_blinkHandle = null;
    

	/// <summary>
	/// Changes only the alpha of each plane's material colour and keeps its RGB.
	/// </summary>
	public void setMaterialAlphaForDoor(float _alpha)
	{

		for (int i = 0; i < _doorPlanes.Count; i++) {
			MeshRenderer _rend = _doorPlanes [i].GetComponent<MeshRenderer> ();
			Color _colorMat = _rend.material.color;
			_colorMat.a = _alpha;
			_rend.material.color = _colorMat;
		}
	}

	public Color _blinkColor = new Color(1,1,1,0.4f);
	public float _blinkDuration = 0.8f;

	/// <summary>
	/// Base colour used by lighten and restored by resetAlpha; it holds the default Color until
	/// setColor runs.
	/// </summary>
	private Color m_color;

	public void lighten()
	{
		if (m_blinkHandle != null)
			m_blinkHandle.killBlink ();

		m_blinkHandle = ColorBlinker.blink(_doorPlanes.ToArray(),m_color, _blinkColor, _blinkDuration,-1f);
	}

	public void setColor(Color _color)
	{
		m_color = _color;

        for (int i = 0; i < _doorPlanes.Count; i++)
        {
            MeshRenderer _rend = _doorPlanes[i].GetComponent<MeshRenderer>();
            _rend.material.color = _color;
        }
	}

	/// <summary>
	/// Does nothing if lighten has never been called; the handle is kept afterwards, so later calls
	/// stop it and repaint again.
	/// </summary>
	public void resetAlpha()
	{
		if (m_blinkHandle != null) {
			m_blinkHandle.stopBlink ();
			setColor (m_color);
		}
	}
}
