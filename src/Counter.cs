/*
 * Shows a seconds countdown on the attached Text. After i_delay seconds it counts down from
 * i_startSeconds, then calls manager.deactivateContinuePanel(0) and disables itself. reset pauses
 * and saves the elapsed time, continu resumes from it, and restart begins again from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour {

	[SerializeField]
	private int i_delay;
	[SerializeField]
	private int i_startSeconds = 10;
	[SerializeField]
	private LevelManager manager;
	private float f_elapsedTime;
	private bool b_started;
	private Text t_displayText;
	private float lastElapsedTime;
	void Start () {
		t_displayText = GetComponent<Text>();
		t_displayText.text = i_startSeconds.ToString();
		f_elapsedTime = 0;
		b_started = true;
		enabled = true;
	}

	public void reset(){
		lastElapsedTime = f_elapsedTime;
		f_elapsedTime = 0;
		b_started = false;
		enabled = false;

	}

	public void restart(){
		Start();
	}

	public void continu(){
		f_elapsedTime = lastElapsedTime;
		b_started = true;
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(b_started){
			f_elapsedTime += Time.deltaTime;
			// With i_delay 2 and i_startSeconds 10, the text first changes to 9 at 3 seconds
			// elapsed. It reaches 0 at 12 seconds, and the timer ends once seconds is 11, at 13
			// seconds elapsed.
			int seconds = (int)Mathf.Floor(f_elapsedTime) - i_delay;
			if(seconds > i_startSeconds){
				
				manager.deactivateContinuePanel(0);
				b_started = false; 
				enabled = false;
			} else if (seconds > 0){
				t_displayText.text = (i_startSeconds - seconds).ToString();
				
			}
		}
	}
}
