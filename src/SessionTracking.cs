/*
 * Tracks play time across sessions and decides when the rate panel should be offered, saving its
 * state to a binary file. Awake loads the saved SessionData or starts a fresh one. Update
 * accumulates unpaused time and, once the PlayerEngagement thresholds are passed, sets the
 * show-in-menu or show-next-day flags. Pausing or quitting folds the current session into the
 * totals. Public calls record panel showings, shares, purchases and ratings, and each one that
 * changes SessionData saves at once through quickSave to the file Awake reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SessionTracking : MonoBehaviour
{
    public class PlayerEngagement
    {
        public float    delayToShowInMenu = 2;
        public float    delayToShowNextDay = 300;
        /// <summary>
        /// These two thresholds are compared with sessionDuration, the current session only, which
        /// is fed by Time.deltaTime. So 1200 is twenty minutes and 3600 one hour of unpaused play.
        /// </summary>
        public float    sessionSatisfactionTime = 1200;
        public float    totalPlaytimeSatisfaction = 3600;
        public int      minimumLevelToVictorySatisfaction = 3;
        public int      minimumEndlessScoreSatisfaction = 15;
        public int      minimumEndlessRetrySatisfaction = 2;
        /// <summary>
        /// Once ratePanelApparitions reaches this count, showInNextMenu and showNextDay set
        /// shouldNeverShowPanel.
        /// </summary>
        public int      maxRatePanelApparition = 3;
    }

    [System.Serializable]
    public class SessionData
    { 
        public float        totalSessionsTime;
        public GameSession  lastSession;

        // Plateform state
        public int      ratePanelApparitions;
        /// <summary>
        /// Grows only during unpaused frames after the first showing. It therefore measures play
        /// time since the panel last appeared, not wall-clock time.
        /// </summary>
        public float    timeSincelastRatePanelApparition;

        public DateTime lastAppShareDate;           // Last date user shared the app
        public DateTime lastAppPurchaseDate;        // Last date user bought an item in app
        public int rate;

        public bool shouldShowInNextMenu;
        public bool shouldShowNextDay;
        public bool shouldNeverShowPanel;

        public SessionData()
        {
        }

        public override string ToString()
        {
            string ret = string.Empty;
            ret += "rate " + rate;

            ret += ", totalSessionsTime "+totalSessionsTime;
            ret += ", lastSession " + lastSession.ToString();

            ret += ", timeSincelastRatePanelApparition " + timeSincelastRatePanelApparition;
            ret += ", ratePanelApparitions " + ratePanelApparitions;
            ret += ", lastAppShareDate " + lastAppShareDate.ToLocalTime();
            ret += ", lastAppPurchaseDate " + lastAppPurchaseDate.ToLocalTime();

            ret += ", shouldShowInNextMenu " + shouldShowInNextMenu;
            ret += ", shouldShowNextDay " + shouldShowNextDay;
            ret += ", shouldNeverShowPanel " + shouldNeverShowPanel;

            return (ret);
        }
    }

    [System.Serializable]
    public struct GameSession
    {
        public DateTime date;
        public float duration;

        public GameSession(DateTime _date, float _duration)
        {
            date = _date;
            duration = _duration;
        }

        public GameSession(float _duration)
        {
            date = DateTime.Now;
            duration = _duration;
        }

        public override string ToString()
        {
            return date.ToLocalTime() + "|" + duration + "sec";
        }
    }

    /* Restricts deserialized save data to the game's own types and plain values */
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the assembly-qualified name and throws for unknown or disallowed types. The
        /// exception reaches load's catch, which then returns null.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !isAllowed(type))
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
            return type;
        }

        private static bool isAllowed(Type type)
        {
            // Arrays and List<T> are judged by their element type, recursively. For example,
            // int[][] goes to int[], then to int, which is primitive and allowed.
            if (type.IsArray)
            {
                return isAllowed(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return isAllowed(type.GetGenericArguments()[0]);
            }
            // Anything else must be a primitive, an enum, string, DateTime or a type from this
            // component's own assembly. Other framework types, such as dictionaries, are rejected.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
                || type.Assembly == typeof(SessionTracking).Assembly;
        }
    }

    #region attributes
    private float           sessionDuration;
    private bool            isAppPaused;
    private bool            dataLoaded;

    private SessionData     sessionData;

    public PlayerEngagement playerEngagement = new PlayerEngagement();

    #endregion

    public object load(string _fileName)
    {
        // Returns null both when the file is missing and when deserialization fails, so callers
        // cannot tell the two cases apart.
        object data = null;
        string path = Application.persistentDataPath + "/" + _fileName;
        if (File.Exists(path))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(path, FileMode.Open);
            try
            {
                data = bf.Deserialize(file);
            }
            catch (Exception)
            {
                file.Close();
                return null;
            }
            file.Close();
        }
        return data;
    }

    public void save(string _fileName, object _dataToSerialize)
    {

        BinaryFormatter bf = new BinaryFormatter();
        string path = Application.persistentDataPath + "/" + _fileName;
        FileStream file = File.Open(path, FileMode.OpenOrCreate);
        bf.Serialize(file, _dataToSerialize);
        file.Close();
    }

    public void quickSave()
    {
        save("sessionData.dat", sessionData);
    }

    public void reset()
    {
        sessionData = new SessionData();
        quickSave();
    }

    void Awake()
    {
        if (!dataLoaded)
        {
            // A null result, from a missing or unreadable file, starts a fresh SessionData with
            // its counters and flags at their defaults.
            object loadData = load("sessionData.dat");
            if (loadData == null)
            {
                sessionData = new SessionData();
            }
            else
            {
                sessionData = (SessionData)loadData;
            }
        }
    }

    void Update()
    {
        if (!isAppPaused)
        {
            sessionDuration += Time.deltaTime;

            if (sessionData.ratePanelApparitions > 0)
            {
                sessionData.timeSincelastRatePanelApparition += Time.deltaTime;
            }

            // The one-hour check comes first. At 1200 s with no flags set it fails, and the else
            // branch calls showInNextMenu. At 3600 s, with shouldShowNextDay still false, the
            // next-day path wins.
            if (sessionDuration >= playerEngagement.totalPlaytimeSatisfaction && !sessionData.shouldShowNextDay && !sessionData.shouldNeverShowPanel)
            {
                showNextDay();
            }
            else if (sessionDuration >= playerEngagement.sessionSatisfactionTime && !sessionData.shouldShowInNextMenu && !sessionData.shouldNeverShowPanel)
            {
                showInNextMenu();
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Resuming only clears the flag. Pausing also ends the session, so one launch can record
        // several sessions.
        isAppPaused = pauseStatus;
        if (pauseStatus)
        {
            AtSessionEnd();
        }
    }

    void OnApplicationQuit()
    {
        AtSessionEnd();
    }

    public void addRatePanelApparition()
    {
        sessionData.ratePanelApparitions++;
        // A showing restarts the one-day cooldown and clears both pending flags until the
        // thresholds set them again.
        sessionData.timeSincelastRatePanelApparition = 0;

        sessionData.shouldShowInNextMenu = false;
        sessionData.shouldShowNextDay = false;
        quickSave();
    }

    public void addLastAppShareDate()
    {
        sessionData.lastAppShareDate = DateTime.Now;
        // Sharing, like purchasing, moves the panel to the next-day path instead of the menu.
        showNextDay();
        quickSave();
    }

    public void addLastAppPurchaseDate()
    {
        sessionData.lastAppPurchaseDate = DateTime.Now;
        showNextDay();
        quickSave();
    }

    public void addHasVoted(int _rate)
    {
        sessionData.rate = _rate;
        quickSave();
    }

    public int getUserRate()
    {
        return(sessionData.rate);
    }

    /* Current session end, save it and add its duration to total time played */
    private void AtSessionEnd()
    {
        // The total grows by this session's length and the counter resets, so the next Update
        // starts a new session from zero.
        sessionData.lastSession = new GameSession(sessionDuration);
        sessionData.totalSessionsTime += sessionDuration;
        sessionDuration = 0;
        quickSave();
    }

    public void showInNextMenu()
    {               
        // The flag is ORed with itself, so it stays true once set. With maxRatePanelApparition 3
        // and three showings it turns true, and shouldShowInNextMenu stays false.
        sessionData.shouldNeverShowPanel = sessionData.ratePanelApparitions >= playerEngagement.maxRatePanelApparition || sessionData.shouldNeverShowPanel;

        sessionData.shouldShowInNextMenu = true && !sessionData.shouldNeverShowPanel;
        sessionData.shouldShowNextDay = false;

        // 24 * 3600 is one day in seconds. If the panel appeared less than that much play time
        // ago, the request becomes showNextDay, which does the saving.
        if (sessionData.timeSincelastRatePanelApparition < 24 * 3600 && sessionData.ratePanelApparitions > 0)
        {
            showNextDay();
        }
        else
        {
            quickSave();
        }
    }

    public void showNextDay()
    {
        sessionData.shouldNeverShowPanel = sessionData.ratePanelApparitions >= playerEngagement.maxRatePanelApparition || sessionData.shouldNeverShowPanel;

        sessionData.shouldShowNextDay = true && !sessionData.shouldNeverShowPanel;
        sessionData.shouldShowInNextMenu = false;
        quickSave();
    }

    public void updateShowToday()
    {
        DateTime currentDate = DateTime.Now;
        TimeSpan diff = currentDate.Subtract(sessionData.lastSession.date);
        // lastSession.date is stamped when a session ends. So this needs more than a day since the
        // last pause or quit, plus over delayToShowNextDay seconds into the current session.
        if (sessionData.shouldShowNextDay && diff.TotalDays > 1 && sessionDuration > playerEngagement.delayToShowNextDay)
        {
            showInNextMenu();
        }
    }

    public void neverShowPanel()
    {
        sessionData.shouldNeverShowPanel = true;
        sessionData.shouldShowInNextMenu = false;
        sessionData.shouldShowNextDay = false;
        quickSave();
    }

    public bool shouldBeShown()
    {
        // A pending next-day flag shows nothing until showInNextMenu runs, as updateShowToday
        // does.
        return !sessionData.shouldNeverShowPanel && sessionData.shouldShowInNextMenu;
    }

    public float getRateAppDelay()
    {
        return(playerEngagement.delayToShowInMenu);
    }

}
