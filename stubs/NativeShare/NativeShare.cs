// Stands in for the NativeShare plug-in, which opens the phone's share sheet. Here it prints what the
// share sheet would get.
using System;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	public void ShareLinkText(string text, string url, string subject, Vector2 buttonPosition)
	{
		Console.WriteLine("[share] subject: " + subject + ", link: " + url + ", text: " + text);
	}

	public void ShareScreenshotWithText(string text, string url, string subject, string screenshotPath, Vector2 buttonPosition)
	{
		Console.WriteLine("[share] subject: " + subject + ", link: " + url + ", file: " + screenshotPath + ", text: " + text);
	}
}
