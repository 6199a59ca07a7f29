/*
 * Turns the object among the 24 axis-aligned orientations and tracks which entry of cubeRoom faces
 * the player. A door hit goes through changeRoom, which asks the CubeManager whether the direction
 * is possible and correct. launchRotation then picks the next orientation from the neighborIndices
 * table built in Start and reshuffles the room indices. Update animates the turn and, once it
 * ends, calls handleLevelChange and activateCurrentRoom; keepRoom reaches that same end-of-turn
 * path without moving. The class also fades theCube's material color and drives the RotatingCube
 * indicators and the notice text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CubeController : MonoBehaviour
{

	#region Members
	//cube variables
	public Image timerCircle;
	public GameObject remainingTimeSquare;
	/// <summary>
	/// Index into cubeRoom of the room left by the last turn; activateCurrentRoom deactivates it
	/// when it differs from currentRoom.
	/// </summary>
	public int previousRoom;
	public int currentRoom;
	/// <summary>
	/// Indices into cubeRoom of the rooms around currentRoom, which starts at 0; each turn only
	/// permutes these values, so they stay the same set of indices as set in the inspector.
	/// </summary>
	public int leftRoom = 4;
	public int rightRoom = 3;
	public int upRoom = 2;
	public int downRoom = 1;
	public int backRoom = 5;
	public List<Room> cubeRoom;
	public List<RotatingCube> rotCubes;
	/// <summary>
	/// RotationTimer starts above RotationDuration, so nothing animates until launchRotation or
	/// gotoRoom sets it to 0; colorTimer and changeColor work the same way against
	/// colorChangeDuration.
	/// </summary>
	public float RotationTimer = 10.0f;
	public float RotationDuration = 1.0f;
	public float colorTimer = 1.0f;
	public float colorChangeDuration = 1.0f;

	public GameObject theCube;
	/// <summary>
	/// from and to are the two ends of the current turn, which Update slerps between.
	/// </summary>
	private Quaternion from;
	private Quaternion to;
	/// <summary>
	/// cubeRotating stays true from launchRotation or keepRoom until Update finishes the turn;
	/// while waitForTransition is set, that finish is held back.
	/// </summary>
	private bool cubeRotating = false;
    public bool waitForTransition = false;
    private string nextWord = string.Empty;


	private CubeManager cubeManager = null;
	/// <summary>
	/// Lets the exact end color be written once after each fade rather than on every frame.
	/// </summary>
	private bool colorChanged = false;
	private Color startColor = new Color();
	private Color endColor = new Color();

	public Text mtxt_notice = null;
    #endregion

    public void setManager(CubeManager manager)
    {
        cubeManager = manager;
    }

    public CubeManager getManager()
    {
        return cubeManager;
    }

    
	/// **************************************/
	//cube instance functions
	private Quaternion[] orientations = new Quaternion[]
	{
		Quaternion.LookRotation(Vector3.forward, Vector3.right),
		Quaternion.LookRotation(Vector3.forward, -Vector3.right),
		Quaternion.LookRotation(Vector3.forward, Vector3.up),
		Quaternion.LookRotation(Vector3.forward, -Vector3.up),
		Quaternion.LookRotation(-Vector3.forward, Vector3.right),
		Quaternion.LookRotation(-Vector3.forward, -Vector3.right),
		Quaternion.LookRotation(-Vector3.forward, Vector3.up),
		Quaternion.LookRotation(-Vector3.forward, -Vector3.up),
		Quaternion.LookRotation(Vector3.right, Vector3.forward),
		Quaternion.LookRotation(Vector3.right, -Vector3.forward),
		Quaternion.LookRotation(Vector3.right, Vector3.up),
		Quaternion.LookRotation(Vector3.right, -Vector3.up),
		Quaternion.LookRotation(-Vector3.right, Vector3.forward),
		Quaternion.LookRotation(-Vector3.right, -Vector3.forward),
		Quaternion.LookRotation(-Vector3.right, Vector3.up),
		Quaternion.LookRotation(-Vector3.right, -Vector3.up),
		Quaternion.LookRotation(Vector3.up, Vector3.right),
		Quaternion.LookRotation(Vector3.up, -Vector3.right),
		Quaternion.LookRotation(Vector3.up, Vector3.forward),
		Quaternion.LookRotation(Vector3.up, -Vector3.forward),
		Quaternion.LookRotation(-Vector3.up, Vector3.right),
		Quaternion.LookRotation(-Vector3.up, -Vector3.right),
		Quaternion.LookRotation(-Vector3.up, Vector3.forward),
		Quaternion.LookRotation(-Vector3.up, -Vector3.forward)
	};

	/// <summary>
	/// neighborIndices[i, j] is the orientation index reached by applying rotator j of
	/// initializeQuaternions to orientation i. launchRotation walks this table instead of composing
	/// quaternions, so the cube always lands exactly on one of the 24 entries.
	/// </summary>
	private int[,] neighborIndices = new int[24, 4];
	/// <summary>
	/// Entry 2 is LookRotation(forward, up), the identity rotation, which Start applies as the
	/// initial pose.
	/// </summary>
	private int orientationIndex = 2;

    void Start()
    {
        // The table has to exist before any launchRotation call reads it.
        initializeQuaternions();
        transform.rotation = orientations[orientationIndex];
        ColorBlinker.blink(mtxt_notice, Color.white, new Color(1, 1, 1, 0.5f), 0.8f, -1f);
    }

    private void initializeQuaternions()
    {
        //the goal here is to know wich orientation index corresponds to the four possible quaternion to rotate around the cube in 90 degree
        //the first step is to get the four quaternions
		Quaternion[] rotator = new Quaternion[]
		{
			Quaternion.AngleAxis (90, Vector3.forward),
			Quaternion.AngleAxis (-90, Vector3.forward),
			Quaternion.AngleAxis (90, Vector3.right),
			Quaternion.AngleAxis (-90, Vector3.right)
		};

        //then for each of the 24 possible orientations
		for (int i = 0; i < 24; i++)
		{
            //we go through our 4 quaternions (= 4 possible orientation from the current one)
			for (int j = 0; j < 4; j++)
			{
				// Multiplying on the left applies the 90-degree turn about a world axis to the
				// existing orientation.
				Quaternion targetOrientation = rotator[j] * orientations[i];//and we find which quaternion match with this rotation
				float maxDotProduct = 0;
				int bestIndex = 0;

                //by trial and errors
				for (int k = 0; k < 24; k++)
				{
					// A quaternion and its negation describe the same rotation, so the absolute
					// dot product is compared. The exact match scores about 1, while entries at
					// least 90 degrees away score about 0.71 or less.
					float dotProduct = Mathf.Abs(Quaternion.Dot(targetOrientation, orientations[k]));
					if (dotProduct > maxDotProduct)
					{
						maxDotProduct = dotProduct;
						bestIndex = k;
					}
				}
                //then we can store our 24*4 possible orientation relations
				neighborIndices[i, j] = bestIndex;
			}
		}
	}

    void Update()
    {
        // Turn animation. Taking the cube root of the linear progress front-loads the motion:
        // halfway through the duration, 0.5^0.33 ≈ 0.80 is passed to smoothestStep.
        if (RotationTimer < RotationDuration)
        {
			RotationTimer += Time.deltaTime;

            float t = MathUtils.smoothestStep(0f, 1f, Mathf.Pow((RotationTimer / RotationDuration), 0.33f));

            transform.rotation = Quaternion.Slerp(from, to, t);
        }
        else if (cubeRotating && !waitForTransition)
        {
            // Reached on the first frame after the timer has run out while a turn or keepRoom is
            // pending: the cube snaps exactly onto the target, then the manager handles the level
            // change.
            transform.rotation = Quaternion.Slerp(from, to, 1.0f);
            cubeManager.handleLevelChange();
            // Checked again because waitForTransition may have become set during
            // handleLevelChange. In that case cubeRotating stays true, and this branch runs again
            // once the flag is cleared.
            if (!waitForTransition)
            {
                cubeRotating = false;
                activateCurrentRoom();
            }
        }

		// Color fade of theCube's material, eased with smoothestStep over colorChangeDuration.
		if (colorTimer < colorChangeDuration)
		{
			colorTimer += Time.deltaTime;
			float t = MathUtils.smoothestStep(0f, 1f, colorTimer / colorChangeDuration);
			theCube.GetComponent<MeshRenderer>().material.color = Color.Lerp(startColor, endColor, t);
		}
		else
		{
			// After the fade, the exact end color is written a single time, guarded by
			// colorChanged.
			if (!colorChanged)
			{
				theCube.GetComponent<MeshRenderer>().material.color = Color.Lerp(startColor, endColor, 1f);
				colorChanged = true;
			}
		}
    }
    public void setNextWord(string word)
    {
        nextWord = word;
    }
    /// <summary>
    /// An empty string hides the notice. Any other value, null included since null differs from
    /// string.Empty, sets the text and shows it.
    /// </summary>
    public void setNotice(string _notice = "")
	{
		if (_notice != string.Empty)
		{
			mtxt_notice.text = _notice;
			mtxt_notice.gameObject.SetActive(true);
		}
		else
		{
			mtxt_notice.gameObject.SetActive(false);
		}
	}
    /// <summary>
    /// Used for the first room. Unlike activateCurrentRoom, it leaves remainingTimeSquare,
    /// previousRoom and roomReady untouched.
    /// </summary>
    public void initialActivateCurrentRoom()
    {
        // Resetting first recomputes the door directions from their world positions, so they match
        // the cube's orientation before the room is generated and labeled.
        cubeRoom[currentRoom].reset();
        if (cubeManager != null)
        {
            cubeManager.generateRoom(); 
        }
        
        // Token.nothing falls to the default case of setRoomText, which writes nextWord (whatever
        // setNextWord last stored) as the room's word.
        setRoomText(Token.nothing, nextWord);
        cubeRoom[currentRoom].ActivateMe(true);
    }
    public void activateCurrentRoom()
    {
        cubeRoom[currentRoom].reset();
        remainingTimeSquare.SetActive(true);
        if (cubeManager != null)
        {
            cubeManager.generateRoom(); 
        }
        setRoomText(Token.nothing, nextWord);
        // After keepRoom, previousRoom equals currentRoom, so the room is not switched off just
        // before being switched on again.
        if (previousRoom != currentRoom)
        {
            cubeRoom[previousRoom].ActivateMe(false);
        }
        cubeRoom[currentRoom].ActivateMe(true);
        // Set true here at the end of each completed turn; setRoomReady is the outside way to
        // change it.
        roomReady = true;
    }

	public bool isCubeRotating()
	{
		return this.cubeRotating;
	}

    private bool roomReady = false;

    public bool isRoomReady()
    {
        return roomReady;
    }
    public void setRoomReady(bool yes)
    {
        roomReady = yes;
    }
    public void clearRoomText()
    {
		string nothing = string.Empty;
		cubeRoom[currentRoom].setWord(nothing);
		cubeRoom[currentRoom].setIsALie(nothing);
		cubeRoom[currentRoom].stillGotTimeMan = false;
        nextWord = string.Empty;
    }
    public void clearRoomColor()
    {
		cubeRoom[currentRoom].clearDoorsColor();
    }
    public void setRoomText(Token direction, string text)
    {
		// A door direction writes into that door's child Text and turns its canvas to a fixed
		// rotation, with up and down sharing one. Any other token, such as Token.nothing, sets the
		// room's central word.
		switch (direction)
		{
			case Token.up:
				cubeRoom[currentRoom].UpDoor.GetComponentInChildren<Text>().text = text;
				cubeRoom[currentRoom].UpDoor.GetComponentInChildren<Canvas>().transform.rotation = Quaternion.LookRotation(-Vector3.up, Vector3.forward);
				break;
			case Token.right:
				cubeRoom[currentRoom].RightDoor.GetComponentInChildren<Text>().text = text;
				cubeRoom[currentRoom].RightDoor.GetComponentInChildren<Canvas>().transform.rotation = Quaternion.LookRotation(-Vector3.up, Vector3.right);
				break;
			case Token.left:
				cubeRoom[currentRoom].LeftDoor.GetComponentInChildren<Text>().text = text;
				cubeRoom[currentRoom].LeftDoor.GetComponentInChildren<Canvas>().transform.rotation = Quaternion.LookRotation(-Vector3.up, Vector3.left);
				break;
			case Token.down:
				cubeRoom[currentRoom].DownDoor.GetComponentInChildren<Text>().text = text;
				cubeRoom[currentRoom].DownDoor.GetComponentInChildren<Canvas>().transform.rotation = Quaternion.LookRotation(-Vector3.up, Vector3.forward);
				break;
			default:
				cubeRoom[currentRoom].setWord(text);
				break;
		}
	}

    //when we change room
    public bool changeRoom(GameObject hitDoor)
    {
        // Returns false when the move is accepted and a turn is launched. Returns true when the
        // direction is not possible, or when it is wrong and gameOver was called. In every case
        // the indicator cubes are hidden and the current room's timer is paused first.
        bool result = false;
        Token direction = hitDoor.GetComponent<Door>().getDirection();

		hideRotCubes();
		getCurrentRoom().timerPaused = true;
        if (cubeManager.isDirectionPossible(direction))
        {
			if (cubeManager.checkDirection(direction))
            {
                result = false;

                #region we vanish all current doors
                if (LevelData.colorBlind_on)
                {
                    cubeManager.colorBlindIndicPanel.hideNow();
                }
				getCurrentRoom().hideAllDoors();
				// Index 1 of the canvas's CrossFadeAlpha components is the one Room uses for the
				// round number.
				getCurrentRoom().canvas.GetComponents<CrossFadeAlpha>()[1].fadeHide(true, 0.1f);
                #endregion

                // launchRotation moves currentRoom to the destination, so from here on
                // cubeRoom[currentRoom] is the room being entered, not the one left.
                launchRotation(direction);//we activate the rotation

                if (cubeManager.getRoomGenerator() != null)
                {
                    // The destination shows one less than getRoomCountBeforeEnd; setRoomNumber
                    // hides the counter when this falls below 0.
                    int count = cubeManager.getRoomGenerator().getRoomCountBeforeEnd()-1;
					cubeRoom[currentRoom].setRoomNumber(count);
					cubeRoom[currentRoom].canvas.GetComponent<CrossFadeAlpha>().show(0.3f);
					Vector3 forward = new Vector3();
					Vector3 up = new Vector3();
                    // Orients the destination canvas for the arrival direction. The LookRotation
                    // call below takes up as its view direction and forward as its up hint. For
                    // left, up is -Vector3.left, which equals Vector3.right, the opposite of the
                    // right case.
                    switch (direction)
                    {
                        case Token.up:
							forward = -Vector3.up;
							up = -Vector3.forward;
                            break;
                        case Token.down:
							forward = Vector3.up;
							up = Vector3.forward;
                            break;
                        case Token.right:
							forward = Vector3.forward;
							up = -Vector3.right;
                            break;
                        case Token.left:
                            forward = Vector3.forward;
							up = -Vector3.left;
                            break;
                        default:
                            break;
                    }
					cubeRoom[currentRoom].canvas.transform.rotation = Quaternion.LookRotation(up, forward);
                }

                // The remaining-time bar stays hidden during the turn; activateCurrentRoom shows
                // it again.
                remainingTimeSquare.SetActive(false);
            }
            else//if wrong direction
            {
                if (cubeManager != null)
                {
                    cubeManager.gameOver(); 
                    result = true;
                }
            }
        }
        else
        {//if we cannot go in the direction choosed
            result = true;
        }
        return result;
    }

    //when we keep the current room
    public void keepRoom()
    {
        // Room.Update calls this when a countdown expires; it asks checkDirection about
        // Token.nothing.
        Token direction = Token.nothing;
        if (cubeManager.checkDirection(direction))
        {
            #region we vanish some current doors
            if (LevelData.colorBlind_on)
            {
                cubeManager.colorBlindIndicPanel.hide(0.1f);
            }
			getCurrentRoom().hideAllDoors();
            #endregion
            // No rotation is launched. With RotationTimer already past RotationDuration after the
            // last turn, setting cubeRotating makes the next Update snap onto the unchanged target
            // and reactivate the same room.
            previousRoom = currentRoom;
            cubeRotating = true;
        }
        else
        {
            if (cubeManager != null)
            {
                cubeManager.previousDirection = Token.nothing;
                cubeManager.gameOver();
            }
        }
    }

    ////// Rotating cube system /////////
    public void hideRotCubes()
    {
        // Only cubes that are still visible start the fade-out, so cubes already gone are not
        // animated again.
        for (int i = 0; i < rotCubes.Count; i++)
        {
            if (rotCubes[i].visible)
                rotCubes[i].makeDisappear(); 
        }
    }
    /// <summary>
    /// Hides every cube at once with no animation.
    /// </summary>
    public void instantHideRotCubes()
    {
        for (int i = 0; i < rotCubes.Count; i++)
        {
            rotCubes[i].hide();
        }
    }
    public void showRotCubes()
    {
        for (int i = 0; i < rotCubes.Count; i++)
        {
            rotCubes[i].makeAppear();
        }
    }
    /// <summary>
    /// Every cube whose direction matches appears; the others are left as they are.
    /// </summary>
    public void showRotCube(Token direction)
    {
        for (int i = 0; i < rotCubes.Count; i++)
        {
            if (direction == rotCubes[i].direction)
                rotCubes[i].makeAppear();
        }
    }
    public void setRotCubeColor()
    {
        for (int i = 0; i < rotCubes.Count; i++)
        {
            // Takes each cube's color from the current room's door in the same direction. setColor
            // writes alpha 0, so the cubes stay transparent until makeAppear fades them in.
            Token color = getCurrentRoom().getDoor(rotCubes[i].direction).getTokenColor();
            rotCubes[i].setColor(color);
        }
    }

    //////// ROTATION GESTION ############
    private void launchRotation(Token direction)
    {
        // The slerp begins from the transform's rotation at launch time.
        from = transform.rotation;
        cubeRotating = true;
        int rotationIndex = getRotation(direction);
        // For example, from the identity entry 2, Token.right selects rotator 0, a 90-degree turn
        // about world forward, and the table entry for (2, 0) names the resulting orientation.
        orientationIndex = neighborIndices[orientationIndex, rotationIndex];
        to = orientations[orientationIndex];
        RotationTimer = 0f;
        // The room indices are permuted after the orientation, so callers already see the
        // destination as currentRoom.
        changeRoomIndexPosition(direction);//we update the room we're currently in
    }

    private int getRotation(Token direction)
    {
        // The values are positions in the rotator array of initializeQuaternions. Right (0) and
        // left (1) turn by +90 and -90 degrees about the forward axis; down (2) and up (3) turn
        // about the right axis. Any other token returns -1.
        int rotationIndex = -1;


        switch (direction)
        {
            case Token.down:
                rotationIndex = 2;
                break;

            case Token.up:
                rotationIndex = 3;
                break;

            case Token.left:
                rotationIndex = 1;
                break;

            case Token.right:
                rotationIndex = 0;
                break;
            default:
                break;
        }

        return rotationIndex;
    }

    /// <summary>
    /// The argument is used as an orientation index, so it must lie in 0..23. from and cubeRotating
    /// are not changed here, so the slerp starts from the from last set.
    /// </summary>
    public void gotoRoom(int roomIndex)
    {
        orientationIndex = roomIndex;
        to = orientations[roomIndex];
        RotationTimer = 0f;
    }

    /// <summary>
    /// Turning toward a side brings that side to the front. With currentRoom 0, upRoom 2, downRoom
    /// 1 and backRoom 5, Token.down gives currentRoom 1, downRoom 5, backRoom 2 and upRoom 0. Rooms
    /// on the other axis keep their values. Any other token changes nothing except copying
    /// currentRoom into previousRoom.
    /// </summary>
    private void changeRoomIndexPosition(Token direction)
    {
        previousRoom = currentRoom;
        int tampon;
        switch (direction)
        {
            case Token.down:
                tampon = upRoom;
                upRoom = currentRoom;
                currentRoom = downRoom;
                downRoom = backRoom;
                backRoom = tampon;
                break;

            case Token.left:
                tampon = rightRoom;
                rightRoom = currentRoom;
                currentRoom = leftRoom;
                leftRoom = backRoom;
                backRoom = tampon;
                break;

            case Token.up:
                tampon = downRoom;
                downRoom = currentRoom;
                currentRoom = upRoom;
                upRoom = backRoom;
                backRoom = tampon;
                break;

            case Token.right:
                tampon = leftRoom;
                leftRoom = currentRoom;
                currentRoom = rightRoom;
                rightRoom = backRoom;
                backRoom = tampon;
                break;

            default:
                break;
        }
    }

    public Room getCurrentRoom()
    {
        return cubeRoom[currentRoom];
    }

    public Room getPreviousRoom()
    {
        return cubeRoom[previousRoom];
    }

	/// <summary>
	/// Starts a fade of theCube's material from _startColor to _endColor, which Update plays over
	/// colorChangeDuration.
	/// </summary>
	public void changeColor(Color _startColor, Color _endColor)
	{
		colorChanged = false;
		startColor = _startColor;
		endColor = _endColor;
		colorTimer = 0f;
	}
}
