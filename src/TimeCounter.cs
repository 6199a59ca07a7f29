/*
 * Counts down a 12-hour (43200-second) interval from a start time set by DailyGiftHandler and
 * shows the remaining time as hh:mm:ss. The remaining seconds are recomputed from the system clock
 * on every query, so the availability and future-start checks follow clock changes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCounter : MonoBehaviour
{
	[SerializeField]
	private Text _counterText = null;
	[SerializeField]
	private DailyGiftHandler parent = null;

	private float timerDurationInSeconds = 43200;
	/// <summary>
	/// Holds the current time until setStartTime supplies the saved stamp.
	/// </summary>
	private System.DateTime startTime = System.DateTime.Now;

	private float previousTime = 0;

	private void Update ()
	{
		float remainingSeconds = getRemainingSeconds ();
		if (remainingSeconds > 0) {
			// Rewrites the label only when the whole-second value changes; once time runs out, the
			// label keeps its last text.
			if ((int)remainingSeconds != (int)previousTime) {
			_counterText.text = formatTime (getRemainingSeconds ());
			}
			previousTime = remainingSeconds;
		} 
	}
	 
	/// <summary>
	/// For example, 3725.4 seconds gives 1 h, 2 min and 5 s, shown as "01:02:05".
	/// </summary>
	private string formatTime(float remainingTime){

		int hours = (int)Mathf.Floor (remainingTime / 3600);
		int minutes = (int)Mathf.Floor ((remainingTime - (hours*3600)) / 60);
		int seconds = (int)Mathf.Floor (remainingTime - (hours*3600) - (minutes * 60));

		return (hours < 10 ? "0" + hours : "" + hours) + ":" + (minutes < 10 ? "0" + minutes : ""+minutes) + ":" + (seconds < 10 ? "0" + seconds : ""+seconds);
	}

	public void setStartTime(System.DateTime _time){
		startTime = _time;
	}

	public float getElapsedSeconds(){
		return (float)System.DateTime.Now.Subtract (startTime).TotalSeconds;
	}

	public bool isStartInTheFuture ()
	{
		// The remaining time exceeds the full duration only when elapsed time is negative, that
		// is, when the start lies later than now.
		return getRemainingSeconds () > timerDurationInSeconds;
	}

	public bool isTimerElapsed(){
		return getRemainingSeconds () <= 0;
	}

	public float getRemainingSeconds ()
	{
		return timerDurationInSeconds - getElapsedSeconds ();
	}

	public string getFormattedDuration(){
		return formatTime (timerDurationInSeconds);
	}
}
