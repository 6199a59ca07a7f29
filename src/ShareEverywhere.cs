/*
 * Shares through NativeShare either a text carrying both store links or a screenshot with text,
 * anchored at the pressed button's screen position. The screenshot path hides every object in
 * tohide, captures after the frame ends, restores them a frame later, waits two seconds and then
 * shares the file from persistentDataPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareEverywhere : MonoBehaviour {

	public GameObject [] tohide;
	public NativeShare _nativeShareOther;

	public string _shareMessage,
	_shareTitle;
	
	string _shareAppStoreLink = "http://www.share-link.example",
		_shareGooglePlayLink =  "http://www.share-link.example";
	
	string _newline = "\n";

	public void shareOnOtherImage(GameObject button){
		// A null camera gives screen-space coordinates, as used for an overlay canvas.
		Vector2 buttonPosition = RectTransformUtility.WorldToScreenPoint(null, button.transform.position);
		StartCoroutine(getScreenshot(buttonPosition));
		
	}
	
	public void shareOnOtherLink(GameObject button){
		Vector2 buttonPosition = RectTransformUtility.WorldToScreenPoint(null, button.transform.position);
		string shareText = _shareMessage + _newline + _shareAppStoreLink + _newline + _shareGooglePlayLink;
		_nativeShareOther.ShareLinkText(shareText, _shareGooglePlayLink, _shareTitle, buttonPosition);
		
	}
	
	
	public IEnumerator  getScreenshot(Vector2 _buttonPosition)
	{
		string shareText = _shareMessage + _newline;
		string filename = null;
		filename = Application.persistentDataPath + "/screenshot.png";

		// The objects are hidden before the first end-of-frame wait, so the captured frame is
		// rendered without them.
		foreach(GameObject go in tohide){
			go.SetActive(false);}
		yield return new WaitForEndOfFrame();
		Application.CaptureScreenshot("screenshot.png");
		yield return new WaitForEndOfFrame();
		foreach(GameObject go in tohide){
			go.SetActive(true);}
		
		yield return new WaitForSeconds(2.0f);
		shareText += _shareAppStoreLink;
		_nativeShareOther.ShareScreenshotWithText(shareText, _shareGooglePlayLink, _shareTitle, filename, _buttonPosition);
		Debug.Log(filename + " " + shareText);
		
		
	}
}
