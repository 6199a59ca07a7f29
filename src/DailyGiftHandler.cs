/*
 * Grants one extra life each time a 12-hour countdown runs out, and saves the moment of the last
 * grant. Awake loads or creates the saved stamp and passes it to the TimeCounter as its start.
 * Each frame, Update checks whether the clock reads earlier than the stamp or the stamp is already
 * flagged; if so the gift is blocked. Otherwise an elapsed timer triggers showReward, which adds
 * the life, saves a fresh stamp and restarts the countdown from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyGiftHandler : MonoBehaviour
{
	[SerializeField]
	private RewardPanel rewardPanel = null;
	[SerializeField]
	private TimeCounter nextRewardCounter = null;
	[SerializeField]
	private GameObject rewardIndicator = null;

	/// <summary>
	/// Loaded in Awake, so Update relies on Awake having run first.
	/// </summary>
	private RewardTimeStamp rewardTimeStamp;

	/// <summary>
	/// Serializable so IOUtils can store it with BinaryFormatter under rewardFileName.
	/// </summary>
	[Serializable]
	public class RewardTimeStamp
	{
		public DateTime _timeStamp = new DateTime();
		public bool neverShowAgain = false;

		public RewardTimeStamp(){

		}

		/// <summary>
		/// Stores the new stamp and sets the block flag unless the date is strictly later than the
		/// previous one, so an equal or earlier date, such as a rolled-back clock, sets it.
		/// </summary>
		public void Add (DateTime _date)
		{
			if (_date.Subtract(_timeStamp).TotalSeconds > 0) {
				neverShowAgain = false;
			} else {
				neverShowAgain = true;
			}
			_timeStamp = _date;
		}

		public bool shouldShow ()
		{
			return !neverShowAgain;
		}

		public void shouldNeverBeShownAgain ()
		{
			neverShowAgain = true;
		}
	}

	private FacebookTracking _fbTracking;

	private string rewardFileName = "reward.dat";
	private int defaultReward = 1;


	private void Awake ()
	{
		initializeRewardTimeStamp ();
		if (isRewardAvailable()) {
			rewardIndicator.SetActive (true);
		} else {
			rewardIndicator.SetActive (false);
		}
	}

	// Use this for initialization
	private void Start ()
	{
		_fbTracking = GameObject.FindObjectOfType<FacebookTracking> ();
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Once the flag is set and saved, this branch wins on every frame, so Update never reaches
		// showReward again.
		if(cheatDetected() || !rewardTimeStamp.shouldShow()){
			handleCheater ();
		}
		else if (isRewardAvailable()) {
			showReward ();
		}
	}

	/// <summary>
	/// With no save file the stamp is the current time, so the first gift comes 12 hours after
	/// first launch; for example, a stamp of 08:00 leaves 21600 seconds at 14:00.
	/// </summary>
	public void initializeRewardTimeStamp(){

		rewardTimeStamp = (RewardTimeStamp)IOUtils.load (rewardFileName);
	
		if (rewardTimeStamp == null) {
			rewardTimeStamp = new RewardTimeStamp ();
			rewardTimeStamp._timeStamp = System.DateTime.Now;
			IOUtils.save (rewardFileName, rewardTimeStamp);
			nextRewardCounter.setStartTime (rewardTimeStamp._timeStamp);
		} else {
			nextRewardCounter.setStartTime (rewardTimeStamp._timeStamp);
		}
	}

	/// <summary>
	/// True when the stamp lies later than the clock: a stamp one hour ahead gives 43200 + 3600 =
	/// 46800 remaining seconds, above the 43200 duration.
	/// </summary>
	private bool cheatDetected(){
		 return nextRewardCounter.isStartInTheFuture();
	}

	public bool isRewardAvailable(){
		return nextRewardCounter.isTimerElapsed ();
	}

	public void handleCheater(){
		// Flags, saves and logs only once; later calls just hide the counter.
		if (rewardTimeStamp.shouldShow()) {
			rewardTimeStamp.shouldNeverBeShownAgain();
			IOUtils.save (rewardFileName, rewardTimeStamp);

			if (_fbTracking != null)
				_fbTracking.LogRewardCheater ("daily");
		}

		nextRewardCounter.gameObject.SetActive (false);
	}

	public void showReward ()
	{
		rewardIndicator.SetActive (false);
		int currentLife = LevelData.getLives ();
		int newLife = currentLife + defaultReward;

		LevelData.setLives (newLife);

		// Passes the full duration, so the panel reads 12:00:00 for the next gift.
		rewardPanel.ShowDailyReward (defaultReward, nextRewardCounter.getFormattedDuration ());

		rewardTimeStamp.Add (DateTime.Now);

		IOUtils.save (rewardFileName, rewardTimeStamp);

		if(_fbTracking != null)
			_fbTracking.LogGotReward ("daily", "Home Screen");

		// Restarting from the new stamp makes isRewardAvailable false again, so the next frame
		// does not grant a second life.
		nextRewardCounter.setStartTime (rewardTimeStamp._timeStamp); 
	}

}
