/*
 * Handles Google Play Games sign-in, leaderboard scores and achievements through Unity's Social
 * API, once activate makes Play Games the active platform. incrementAchievement does nothing for
 * an unauthenticated user. The two UI methods authenticate first and open the UI only from the
 * success callback. The sign-in result is stored in PlayerPrefs.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public static class SocialGameHandler{
    public static void activate()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public static void disconnect()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public static void sendScore(int score)
    {
        var id = "YOUR_LEADERBOARD_ID";
        Social.ReportScore(score, id, success => {
            if (success)
            {

            }
        });

        // Thresholds are checked independently, so one score unlocks every lower tier too. For
        // example, 150 unlocks the 50 and 100 achievements but not 200.
        if (score >= 50)
        {
            id = "YOUR_ACHIEVEMENT_SCORE_50_ID";
            unlockAchievement(id);
        }
        if (score >= 100)
        {
            id = "YOUR_ACHIEVEMENT_SCORE_100_ID";
            unlockAchievement(id);
        }
        if (score >= 200)
        {
            id = "YOUR_ACHIEVEMENT_SCORE_200_ID";
            unlockAchievement(id);
        }
    }

    public static void unlockAchievement(string achievementId){
        // A progress of 100.0 percent marks the achievement as fully unlocked.
        Social.ReportProgress(achievementId, 100.0, success => {
            if (success) {

            }
        });
    }

    public static void incrementAchievement(string achievementId, float amount, float amountBase){
        if (Social.localUser.authenticated)
        {
            // Increments only if the given id is among the achievements the platform returns.
            // amount is cast to int, so 2.7 becomes 2.
            Social.LoadAchievements(achievements => {
                if (achievements != null && achievements.Length > 0)
                {
                    foreach (IAchievement achiev in achievements)
                    {
                        if (achiev.id == achievementId)
                        {
                            PlayGamesPlatform.Instance.IncrementAchievement(achievementId, (int) amount, success => {
                                if (success) {

                                }
                            });
                        }
                    }

                }else{
                    Debug.Log("No achievements returned");
                }
            });
        }
    }

    public static void initializeSocialConnection(System.Action callback=null)
    {
        if ( Social.localUser.authenticated )
        {
            // The value under this PlayerPrefs key becomes 1 on success, or 0 after a failed
            // sign-in, which also signs out.
            PlayerPrefs.SetInt("SocialPlateformConnected", 1);
            if (callback != null)
                callback ();
        }
        else
        {
            // The callback runs only after successful authentication; on failure it is dropped.
            Social.localUser.Authenticate( success => {
                if (success == true)
                {
                    PlayerPrefs.SetInt("SocialPlateformConnected", 1);
                    if (callback != null)
                        callback ();
                }
                else 
                {
                    disconnect();
                    PlayerPrefs.SetInt("SocialPlateformConnected", 0);
                }
            });
        }
    }

    public static void ShowLeaderboardUI() 
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            // When not signed in, authentication runs first, and the leaderboard opens only from
            // its success callback.
            initializeSocialConnection(() => {
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            });
        }
    }

    public static void ShowAchievementUI()
    {
        // show achievements UI
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // Same pattern as the leaderboard: the achievements UI opens only after sign-in
            // succeeds.
            initializeSocialConnection(() => {
                Social.ShowAchievementsUI();
            });
        }

    }
}
