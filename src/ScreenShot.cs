/*
 * Saves a PNG screenshot, either at once through TakeScreenshot or, via the getScreenshot
 * coroutine, after the current frame finishes rendering.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScreenShot : MonoBehaviour
{
	RenderTexture overviewTexture;
	public string path = string.Empty;

	private string fileName(int width, int height)
	{
		return string.Format("screen_{0}x{1}_{2}.png", width, height,
			System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public   IEnumerator  getScreenshot()
	{
		yield return new WaitForEndOfFrame();
    TakeScreenshot();
	}

	//Take screenshot with string filename if specified, otherwise generate a filename
	public void TakeScreenshot(string filename = null)
	{
	    // A null or empty name falls back to one built from the screen size and local time, such
	    // as screen_1920x1080_ followed by the timestamp.
	    if (string.IsNullOrEmpty(filename))
	        filename = fileName(Screen.width, Screen.height);
	    Application.CaptureScreenshot(filename);
	}
}
