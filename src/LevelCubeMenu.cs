/*
 * Drives one level cube in the world menu. It maps a level status to Animator parameters, toggles
 * the locked and unlocked canvases, fills in the room count and difficulty text, and routes clicks
 * to WorldMenu. initialize sets the starting state, and unlock, locked and validated change it
 * later. playValidateSound plays the validation sound, except for the one call it swallows after
 * initialize applied a validated status.
 */
using UnityEngine;

public class LevelCubeMenu : MonoBehaviour {

    public WorldMenu m_worldMenu;
    public GameObject unlockedCanvas, lockedCanvas, _cube;

    public UnityEngine.UI.Text mtxt_infoOnLockClick;
    public UnityEngine.UI.Text mtxt_roomCount;
    public UnityEngine.UI.Text mtxt_roomDifficultyLocked;
    public UnityEngine.UI.Text mtxt_roomDifficultyUnlocked;

    public Material m_silverMaterial;
    public Material m_GoldMaterial;

    /// <summary>
    /// Difficulty index 0, 1 or 2; clicks also pass it back to WorldMenu as the level index.
    /// </summary>
    public int  mi_difficulty = 0;

    bool isLocked = false;

    [SerializeField]
    AudioSource _audioSource;

    /// <summary>
    /// While true, the next playValidateSound call is silent and clears the flag; initialize sets
    /// it only for statuses of 2 or more, so restoring a validated cube does not replay the sound.
    /// </summary>
    bool initialization = true;

    public void initialize(int _roomCount, int _status, int _difficulty)
    {
        mi_difficulty = _difficulty;
        initialization = false;
        // Status 0 is locked, 1 is unlocked but not finished, and 2 or more is validated, with
        // that value sent to the Animator as validatedValue.
        if (_status == 1)
        {
            GetComponent<Animator>().SetBool("unlocked", true);
            GetComponent<Animator>().SetBool("initialized",true);
            GetComponent<Animator>().SetInteger("validatedValue", 0);
        }
        else if(_status >= 2)
        {
            initialization = true;
            validated(_status);
            GetComponent<Animator>().SetBool("initialized",false);

        }
        else
        {
            GetComponent<Animator>().SetBool("unlocked", false);
            GetComponent<Animator>().SetBool("initialized",true);
            GetComponent<Animator>().SetInteger("validatedValue", 0);
            isLocked = true;
        }

        string difficultyKey;

        // Any difficulty outside 0 to 2 looks up the key world.unknown.
        switch (mi_difficulty)
        {
            case 0:   
                difficultyKey = "easy"; 
                break;
            case 1:   
                difficultyKey = "medium"; 
                break;
            case 2:   
                difficultyKey = "hard"; 
                break;
            default: 
                difficultyKey = "unknown"; 
                break;
        }

        mtxt_roomDifficultyLocked.text = i18n.t("world." + difficultyKey);
        mtxt_roomDifficultyUnlocked.text = i18n.t("world." + difficultyKey);
        mtxt_roomCount.text = "" + _roomCount;
        // Any non-zero status shows the first child CrossFadeAlpha, hides the second and turns the
        // cube to face forward; status 0 does the reverse.
        if (_status>0)
        {
            GetComponentsInChildren<CrossFadeAlpha>()[0].instantShow();
            GetComponentsInChildren<CrossFadeAlpha>()[1].instantHide(false);

            transform.localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
        }
        else 
        {
            GetComponentsInChildren<CrossFadeAlpha>()[1].instantShow();
            GetComponentsInChildren<CrossFadeAlpha>()[0].instantHide(false);
        }
    }


    public void unlock()
    {
        isLocked = false;
        GetComponent<Animator>().SetBool("unlocked", true);
        GetComponent<Animator>().SetBool("validated", false);
        GetComponent<Animator>().SetInteger("validatedValue", 0);

        unlockedCanvas.GetComponent<CrossFadeAlpha>().show(0.3f);
        lockedCanvas.GetComponent<CrossFadeAlpha>().fadeHide(false, 0.3f);

        unlockedCanvas.GetComponentInChildren<GrowAndDisapear>().animate();
    }

    public void locked()
    {
        isLocked = true;
        GetComponent<Animator>().SetBool("unlocked", false);
        GetComponent<Animator>().SetBool("validated", false);
        GetComponent<Animator>().SetInteger("validatedValue", 0);

        unlockedCanvas.GetComponent<CrossFadeAlpha>().fadeHide(false, 0.3f);
        lockedCanvas.GetComponent<CrossFadeAlpha>().show(0.3f);
    }

    public void validated(int _level_complete = 2)
    {
        GetComponent<Animator>().SetInteger("validatedValue", _level_complete);
        GetComponent<Animator>().SetBool("validated", true);
    }

    public void launchGame()
    {
        if (_audioSource != null)
        {
            if (LevelData.audio_on)
                _audioSource.Play();
        }
        unlockedCanvas.GetComponent<CrossFadeAlpha>().fadeHide(false, 0.3f);
    }

    public void hide()
    {
        if (gameObject.activeInHierarchy)
        {
            if (!isLocked)
            {
                // Unlocked cubes play Hide on Animator layer 1 from the start; locked cubes start
                // it halfway through at half speed, and that speed stays set on the Animator
                // afterwards.
                GetComponent<Animator>().Play("Hide", 1, 0f);
            }
            else
            {
                GetComponent<Animator>().speed = 0.5f;
                GetComponent<Animator>().Play("Hide", 1, 0.5f);
               
            }
            unlockedCanvas.GetComponent<CrossFadeAlpha>().fadeHide(false, 0.3f);
            lockedCanvas.GetComponent<CrossFadeAlpha>().fadeHide(false, 0.3f);
        }
    }

    public void onLockClick()
    {
        // Clicks are ignored while WorldManager blocks swiping.
        if (!Camera.main.GetComponent<WorldManager>().swipeAllowed)
            return;

        // Holding left Control cycles the level status through WorldMenu.debugRotateState instead
        // of showing the info animation.
        if (!Input.GetKey(KeyCode.LeftControl))
        {
            GetComponent<Animator>().SetTrigger("showInfo");
        }
        else
        {
            m_worldMenu.debugRotateState(mi_difficulty);
        }
    }

    public void onUnlockClick()
    {
        // Without Control held, debugRotateState opens the level when its status is 1 to 3.
        m_worldMenu.debugRotateState(mi_difficulty);
    }

    public void playValidateSound()
    {
        if (!initialization)
        {
            if (LevelData.audio_on)
                GetComponent<AudioSource>().Play();
        }
        else
            initialization = false;
    }
}
