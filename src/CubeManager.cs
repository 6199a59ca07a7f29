/*
 * Base scene manager that shows and hides the game's UI panels, eases the background camera's
 * color and tilt, and keeps the last two movement directions. Start finds the player and the
 * camera tagged BackgroundCamera when they are not already set. changeBackground records a start
 * and end color, and Update blends between them each frame until the elapsed fraction reaches 1;
 * the tilt blend runs the same way whenever its flag is set. Subclasses supply getManagerType and
 * may override the virtual hooks, whose base versions do nothing, return null or accept every
 * direction.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class CubeManager : MonoBehaviour
{
    /// <summary>
    /// changeBackground fetches a FogController from this object on every call, so it must carry
    /// one.
    /// </summary>
    public GameObject _fogController;

    protected PlayerControler character;
    protected Camera mainCamera;
    public GameObject gameOverPanel;
    public GameObject continuePanel;
    public GameObject tutorialPanel;
    public GameObject gameOverPanelNumber;
    public PanelAlpha colorBlindIndicPanel;
    public Text gameOverNumber;
    public Text gameOverMessage;
    public GameObject levelTransitionPanel;
    public GameObject speedUpPanel;
    public Color menuColor = new Color(1f, 1f, 1f);
    public Color gameColor = new Color(19f / 100f, 19f / 100f, 19f / 100f);

    /// <summary>
    /// go shifts these: the old previousDirection moves into previousPreviousDirection before the
    /// new direction is stored.
    /// </summary>
    public Token previousDirection = Token.nothing;
    public Token previousPreviousDirection = Token.nothing;
    private float startAngle = 45.0f;
    private float endAngle = 20.0f;
    private bool changeCameraRotation = false;
    private float cameraRotationFactor = 0f;
    private float cameraRotationTransitionDuration = 0.5f;

    private Color startColor;
    private Color endColor;

    public Text levelTitle;

    private bool changeBackgroundColor = false;
    /// <summary>
    /// Seconds since changeBackground; divided by the 0.5 s duration it gives the blend fraction.
    /// </summary>
    private float backgroundFactor = 0.0f;
    private float backgroundTransitionDuration = 0.5f;

    public GameObject[] cubeList;

    abstract public string getManagerType();

    private int firstLevelReward = 3;

    /// <summary>
    /// Picks the game-over label text for the level type; other level types leave it unchanged.
    /// Overrides should call base to keep it.
    /// </summary>
    protected virtual void Awake()
    {
        switch (LevelData.lt_levelType)
        {
            case LevelType.story:
                gameOverMessage.text = i18n.t("world.remaining");
                break;
            case LevelType.endless:
                gameOverMessage.text = i18n.t("world.passed");
                break;
            default:
                break;
        }
    }

    public void activateCube(bool activate)
    {
        foreach (GameObject cube in cubeList)
        {
            cube.SetActive(activate);
        }
    }

    /// <summary>
    /// Lookups run only when a subclass has not assigned the fields already. If no object has the
    /// BackgroundCamera tag, FindWithTag returns null and GetComponent throws. The starting
    /// background is the first color in the selected world's list.
    /// </summary>
    protected virtual void Start()
    {
        if (!character)
        {
            character = FindObjectOfType<PlayerControler>();
        }

        if (!mainCamera)
        {
            mainCamera = GameObject.FindWithTag("BackgroundCamera").GetComponent<Camera>();
            mainCamera.backgroundColor = LevelData.getLevelColors(LevelData.si_selectedWorld)[0];
        }
    }

    /// <summary>
    /// Example: at 60 frames per second each frame adds about 0.0167, so a 0.5 s blend ends after
    /// about 30 frames. The flag is cleared before the final write, and Color.Lerp and
    /// Mathf.SmoothStep clamp the fraction, so the last frame lands on the end value.
    /// </summary>
    protected virtual void Update()
    {
        if (changeBackgroundColor)
        {
            backgroundFactor += Time.deltaTime;
            if (backgroundFactor / backgroundTransitionDuration >= 1.0f)
            {
                changeBackgroundColor = false;
            }

            mainCamera.backgroundColor = Color.Lerp(startColor, endColor, backgroundFactor / backgroundTransitionDuration);
        }

        if (changeCameraRotation)
        {
            cameraRotationFactor += Time.deltaTime;

            if (cameraRotationFactor / cameraRotationTransitionDuration >= 1.0f)
            {
                changeCameraRotation = false;
            }

            mainCamera.transform.rotation = Quaternion.Euler(Mathf.SmoothStep(startAngle, endAngle, cameraRotationFactor / cameraRotationTransitionDuration), mainCamera.transform.rotation.y, mainCamera.transform.rotation.z);
        }
    }

    /// <summary>
    /// Starting from the current color lets a call made mid-blend continue from wherever the
    /// previous blend stopped instead of jumping.
    /// </summary>
    public void changeBackground(int level)
    {
        startColor = mainCamera.backgroundColor;
        endColor = LevelData.getLevelColors(level)[0];
        changeBackgroundColor = true;
        backgroundFactor = 0.0f;
        _fogController.GetComponent<FogController>().switchColor(level);
    }


    public void changeBackground()
    {
        changeBackground(LevelData.si_selectedWorld);
    }

    public bool activateContinuePanel()
    {
        return continuePanel.GetComponent<ContinuePanel>().showPanel();
    }

    public void deactivateContinuePanel()
    {
        continuePanel.GetComponent<PanelAlpha>().hide();
    }

    public void activateTutorialPanel()
    {
        tutorialPanel.GetComponent<CrossFadeAlpha>().show(0.3f);
    } 

    public virtual void deactivateTutorialPanel()
    {
        tutorialPanel.GetComponent<CrossFadeAlpha>().fadeHide(false, 0.3f);
    }

    /// <summary>
    /// Callers that pass no count display 100. GetComponentsInChildren includes the panel itself
    /// and, by default, only active objects; each AppearFromTo found is started.
    /// </summary>
    public void activateGameOver(int _remainingRoom = 100)
    {
        gameOverPanel.GetComponent<PanelAlpha>().show();
        gameOverPanelNumber.GetComponent<PanelAlpha>().show();
        gameOverNumber.text = _remainingRoom.ToString();

        AppearFromTo[] appearFromTos = gameOverPanel.GetComponentsInChildren<AppearFromTo>();
        foreach (AppearFromTo appearFromTo in appearFromTos)
        {
            appearFromTo.startMoving();
        }
    }

    public void deactivateGameOver()
    {
        gameOverPanel.GetComponent<PanelAlpha>().hide();
        gameOverPanelNumber.GetComponent<PanelAlpha>().hide();

    }

    public void activateLevelTransition()
    {
        // Either a world or a level unlock counts. The run counts as the first level when the
        // finished level is 0 and the first entry of the unlocked world data is below 2; a
        // finished-complete value of 2 or less picks the Complete panel.
        bool willUnlockWorld = LevelData.willUnlockWorld(LevelData.si_selectedWorld, LevelData.si_selectedLevel, LevelData.si_finishedLevel_complete) || LevelData.willUnlockLevel(LevelData.si_selectedWorld, LevelData.si_selectedLevel);
        bool isFirstLvl = LevelData.si_finishedLevel == 0 && LevelData.getUnlockedWorld()[0][0] < 2;
        PanelType type = (LevelData.si_finishedLevel_complete <= 2) ? PanelType.Complete : PanelType.UnComplete;

        levelTransitionPanel.GetComponent<EndLevelPanel>().setUp(type, willUnlockWorld, isFirstLvl);
        levelTransitionPanel.GetComponent<EndLevelPanel>().show();

        // Lives grow by firstLevelReward on each call where the condition holds, after the panel
        // is set up.
        if (isFirstLvl) // is first level
        {
            LevelData.setLives(LevelData.getLives() + firstLevelReward);
        }
    }

    public void deactivateLevelTransition()
    {
        levelTransitionPanel.GetComponent<PanelAlpha>().hide();
    }

    public void activateSpeedUp()
    {
        speedUpPanel.GetComponent<PanelAlpha>().show();
    }
    public void deactivateSpeedUp()
    {
        speedUpPanel.GetComponent<PanelAlpha>().hide();
    }

    public void resetScore()
    {
        LevelData.resetScore();
        LevelData.si_selectedWorld = 0;
    }

    protected virtual void reSpawnCharacter()
    {
        Vector3 newPosition = new Vector3(0f, 0f, 0f);

        // Offset of 5 units on the axis of the last move, on the opposite side; after Token.up, z
        // becomes -5.
        switch (previousDirection)
        {
            case Token.down:
                newPosition.z = 5;
                break;
            case Token.up:
                newPosition.z = -5;
                break;
            case Token.left:
                newPosition.x = 5;
                break;
            case Token.right:
                newPosition.x = -5;
                break;
        }

        character.rewind = false;
        character.gameObject.SetActive(true);
    }


    public virtual void go(Token direction)
    {
        previousPreviousDirection = previousDirection;
        previousDirection = direction;
    }
    public virtual void generateRoom() { }

    public virtual void gameOver() { }

    public virtual void handleLevelChange() { }
    public virtual void handleLevelSpeedChange() { }

    /// <summary>
    /// Base accepts every direction; subclasses can restrict it.
    /// </summary>
    public virtual bool checkDirection(Token _direction) { return true; }

    public virtual bool isDirectionPossible(Token _direction) { return true; }
    /// <summary>
    /// Base returns null, so callers must allow for a manager without a generator.
    /// </summary>
    public virtual GameRoomGenerator getRoomGenerator() { return null; }
}
