/*
 * Fades every Graphic in graphics to opaque or transparent. After fadeDuration, Update sets the
 * GameObject active or inactive according to showFade and then disables itself; instant variants
 * skip the wait.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CrossFadeAlpha : MonoBehaviour {
	public bool fade = false;
	public bool showFade = false;
	private float fadeTimer = 0;
	public float fadeDuration = 0.5f;
	public List<Graphic> graphics;

	// Update is called once per frame
	void Update () {
		if(fade){
			fadeTimer += Time.deltaTime;
			if (fadeTimer >= fadeDuration) { 
				
				fade = false;
				// show keeps the object active after the fade; fadeHide defaults showFade to
				// false, so the object is deactivated once the fade-out ends.
				gameObject.SetActive (showFade); 
				enabled = false;

			}
		}
	}

	public void show(float duration = 0.3f){
		fade = true;
		enabled = true;
		showFade = true;
		fadeDuration = duration;
		gameObject.SetActive(true);
		// Zeroes the alpha while keeping the object active (showFade true), so the fade-in starts
		// from fully transparent.
		instantHide();
		fadeTimer = 0;
		for(int i = 0; i < graphics.Count; i++){
			graphics[i].CrossFadeAlpha (1, fadeDuration, false); 
		}

	}

	public void instantShow(){
		enabled = true;
		gameObject.SetActive (true);
		for(int i = 0; i < graphics.Count; i++){
			graphics[i].CrossFadeAlpha (1, 0,false); 
		}
	}

	public void hideFromUI(){
		fadeHide(false);
	}

	public void fadeHide(bool _showfade = false, float duration = 0.3f){
		fade = true; 
		enabled = true; 
		fadeDuration = duration;
		showFade = _showfade;
		fadeTimer = 0; 
		for(int i = 0; i < graphics.Count; i++){
			graphics[i].CrossFadeAlpha (0, fadeDuration, false); 
		}
		
	}

	public void instantHide(bool _showfade = true){
		enabled = true; 
		showFade = _showfade;
		gameObject.SetActive(showFade);
		for(int i = 0; i < graphics.Count; i++){
			graphics[i].CrossFadeAlpha (0, 0, false); 
		}
	}
}
