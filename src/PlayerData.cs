/*
 * Serializable record of player state: unlock progress, a high-score list, language (starting as
 * "unset"), several option flags and a life count.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerData{
    public int levelUnlock;
    public int[][] worldsUnlock;
    public System.Collections.Generic.List<int> highscore;

    public string lang = "unset";
    public bool noads;
    public bool unlockall;
    public bool hideTutorial;

    public bool deadAtLeastOnce;

    public int lifes;

	public bool inviteSent;
}
