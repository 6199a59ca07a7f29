/*
 * Runs one face of the cube: its four doors, its word, lie image and rooms-left counter, and a
 * countdown that drives the remaining-time bar owned by the parent CubeController. CubeController
 * calls reset and ActivateMe when the face becomes current. reset works out each door's direction
 * from its world position after a turn. Update runs the countdown while the room is active and
 * unpaused, and calls keepRoom on the controller when the countdown expires before the no-return
 * point is reached. Doors are looked up by direction through the list gathered in Start, because
 * the UpDoor to RightDoor fields are reassigned as the cube turns.
 */
using UnityEngine;
 using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Room : MonoBehaviour
{
    #region Members
    public bool isActive;
    //door Object
    public GameObject UpDoor;
    public GameObject DownDoor;
    public GameObject LeftDoor;
    public GameObject RightDoor;

    /// <summary>
    /// Filled once in Start with the Door components. Unlike the four door fields it is not
    /// reassigned, so direction lookups go through it.
    /// </summary>
    private List<Door> allDoors = new List<Door>();

    //color Object
    public Material Blue;
    public Material Green;
    public Material Yellow;
    public Material Red;
    public Material White;
    public Material Desactivated;

    //canvas and text Object
    public Canvas canvas;
    public Text roomText;
    public Text mtxt_roomLeft;
    public GameObject lieImage;

    //timer variables
    public float closingTimer;
    public float closingDuration = 2.0f;
	public bool mb_hasTimer = true;
    /// <summary>
    /// isTimerConsuming, isTimerReset and isTimerOver together form the countdown state read by
    /// Update. consumeTimer clears isTimerReset on each frame, so a later reset runs exactly once.
    /// </summary>
    public bool isTimerConsuming = false;
	public bool mb_hideBigIndic = true;
    public float doorsTransformQuantity = 0;
    public bool isTimerReset = false;
    public bool isTimerOver = false;
    public bool timerPaused = false;
    public bool stillGotTimeMan = false;
    /// <summary>
    /// Remaining-time threshold in seconds used by computeNoReturnPoint. It is not serialized, so
    /// it has to be set from code.
    /// </summary>
    [NonSerialized]
    public float validationThreshold;

    private CubeController cubeController;
    private Vector3 initialScale;
    #endregion

    void Start()
    {
        // The order here is up, down, right, left; getDoors returns this list.
        allDoors.Add(UpDoor.GetComponent<Door>());
        allDoors.Add(DownDoor.GetComponent<Door>());
        allDoors.Add(RightDoor.GetComponent<Door>());
        allDoors.Add(LeftDoor.GetComponent<Door>());
        cubeController = GetComponentInParent<CubeController>();
        // Marks the timer as already reset, so Update does not reset it again before the first
        // countdown.
        isTimerReset = true;
        if (!isActive)
        {
            ActivateMe(false);
        }
    }

    void Awake()
    {
        canvas.gameObject.SetActive(true);
    }

    void Update()
    {
        // While the countdown is not over, a running timer advances and a stopped one is reset
        // once. Once it is over, the timer is reset and keepRoom is called. resetTimer sets
        // isTimerReset, so this happens a single time per expiry.
        if (!timerPaused && mb_hasTimer)
        {
            if (!isTimerOver)
            {
                if (isTimerConsuming)
                {
                    consumeTimer();
                }
                else if (!isTimerReset)
                {
                    resetTimer();
                }
            }
            else
            {
                if (!isTimerReset)
                {
                    resetTimer();
                    cubeController.keepRoom();
                } 
            }
        }
    }

    public void computeNoReturnPoint()
    {
        // Example: closingDuration 2, closingTimer 0.5 and validationThreshold 1 leave 1.5 s,
        // which is above the threshold, so stillGotTimeMan is set.
        if (closingDuration - closingTimer > validationThreshold)//if the timer % is high enough then we consider that we can't keep the room
        {
            stillGotTimeMan = true;
        }
        else
        {
            stillGotTimeMan = false;
        }
    }
    
    #region Timer
    //closingtimer = time elapsed
    private void consumeTimer()
    {
        if (closingTimer < closingDuration)//if we still have time
        {
            closingTimer += Time.deltaTime;
            MeshRenderer[] meshes = cubeController.remainingTimeSquare.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < meshes.Length; i++)
            {
                // Child i's _Ys runs from -5.1 - 10.2·i to 5.1 over (i+1)/4 of closingDuration.
                // With closingDuration 2, child 0 reaches 5.1 at 0.5 s, when child 1 is at exactly
                // -5.1; child 1 then reaches 5.1 at 1.0 s. The children thus reach 5.1 one after
                // another, a quarter of the duration apart, and Mathf.Lerp holds each at 5.1 after
                // its end.
                meshes[i].material.SetFloat("_Ys", Mathf.Lerp(i * -10.2f - 5.1f, 5.1f, closingTimer / ((i + 1) * (closingDuration / 4))));
            }
        }
        else//if time is up
        {
            foreach (MeshRenderer mesh in cubeController.remainingTimeSquare.GetComponentsInChildren<MeshRenderer>())
            {
                mesh.material.SetFloat("_Ys", 5.1f);
            }
            // With stillGotTimeMan set, the timer stays at its end without setting isTimerOver, so
            // keepRoom is not triggered.
            if (!stillGotTimeMan)//if the time % is too low for a victory
            {
                isTimerOver = true;
            }
        }
        for (int i = 0; i < cubeController.remainingTimeSquare.transform.childCount; i++)
        {
            // On every frame, the children are stretched along x to closingDuration.
            cubeController.remainingTimeSquare.transform.GetChild(i).localScale = new Vector3(closingDuration, 1, 1);
        }
        isTimerReset = false;
    }

    private void resetTimer()
    {
        isTimerReset = true;
        isTimerConsuming = false;
        closingTimer = 0;
        isTimerOver = false;
    }
    #endregion

    //update the word
    public void setWord(string word)
    {
        // The word is shown in upper case.
        roomText.text = word.ToUpper();
    }

    public void setIsALie(string word)
    {
		// Only the empty string hides the lie image; anything else, null included, shows it.
		if (word == string.Empty)
		{
			lieImage.SetActive(false);
		}
		else
		{
			lieImage.SetActive(true);
		}
    }

    public void setRoomNumber(int number)
    {
		string final = String.Empty;
		// Negative numbers hide the counter's parent object. Numbers below 10 get a leading zero,
		// so 7 shows as 07. Larger ones are built from number / 10 and the last digit: 42 gives 4
		// and 2, and 123 gives 12 and 3.
		if (number < 0)
		{
			mtxt_roomLeft.text = string.Empty;
			mtxt_roomLeft.gameObject.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			mtxt_roomLeft.gameObject.transform.parent.gameObject.SetActive(true);
			if (number < 10)
			{
				final += "0";
				final += number.ToString();
			}
			else
			{
				final = (number / 10).ToString() + string.Empty + (number % 10);
			}
			mtxt_roomLeft.text = final;
		}
    }


    internal void reset()
    {
        // mb_hideBigIndic goes back to true, so ActivateMe hides the door circle unless it is set
        // to false in between.
        recomputeDoorsDirection();
		mb_hideBigIndic = true;
        stillGotTimeMan = false;
    }

    public void ActivateMe(bool yes)
    {
        // Deactivation hides the doors, stops the countdown and instantly hides canvas fades 2 and
        // 1. Activation shows the doors at full alpha, restarts and unpauses the countdown, and
        // fades the indicators. The canvas needs at least three CrossFadeAlpha components for the
        // indices used here.
        isActive = yes;
        if (!isActive)
        {
            hideDoors();
            isTimerConsuming = false;
			canvas.GetComponents<CrossFadeAlpha>()[2].instantHide(true);
			canvas.GetComponents<CrossFadeAlpha>()[1].instantHide(true);
            setRoomNumber(-1);
            setWord(string.Empty);
            setIsALie(string.Empty);
        }
        else
        {
            UpDoor.GetComponent<Door>().resetAlpha();
            UpDoor.SetActive(true);
            DownDoor.GetComponent<Door>().resetAlpha();
            DownDoor.SetActive(true);
            LeftDoor.GetComponent<Door>().resetAlpha();
            LeftDoor.SetActive(true);
            RightDoor.GetComponent<Door>().resetAlpha();
            RightDoor.SetActive(true);

            resetTimer();
            isTimerConsuming = true;
            timerPaused = false;

			//change indicator type
			if (mb_hideBigIndic)
			{
				//activate and hide circle surrounding door
				canvas.GetComponents<CrossFadeAlpha>()[0].fadeHide(true, 0.3f);
            }
			else
			{
				//activate and show circle surounding door
                canvas.GetComponents<CrossFadeAlpha>()[0].show(0.3f);
            }

            //show round number
            canvas.GetComponents<CrossFadeAlpha>()[1].show(0.3f);
        }
    }

    /// <summary>
    /// hideDoors and showDoors toggle the door objects outright, whereas hideAllDoors calls each
    /// Door's own hide.
    /// </summary>
    private void hideDoors()
    {
        UpDoor.SetActive(false);
        DownDoor.SetActive(false);
        LeftDoor.SetActive(false);
        RightDoor.SetActive(false);
    }

    private void showDoors()
    {
        UpDoor.SetActive(true);
        DownDoor.SetActive(true);
        LeftDoor.SetActive(true);
        RightDoor.SetActive(true);
    }

    /// <summary>
    /// Pausing takes the doors and the round number off screen instantly; unPause restores both.
    /// </summary>
    public void pause()
    {
        hideDoors();
        canvas.GetComponents<CrossFadeAlpha>()[1].instantHide(true);
    }

    public void unPause()
    {
        showDoors();
        canvas.GetComponents<CrossFadeAlpha>()[1].instantShow();
    }

    public void hideAllDoors()
    {
        UpDoor.GetComponent<Door>().hide();
        DownDoor.GetComponent<Door>().hide();
        LeftDoor.GetComponent<Door>().hide();
        RightDoor.GetComponent<Door>().hide();
    }
    #region New doors direction system
    /// <summary>
    /// Classifies a door by its world position relative to the room's centre with a 0.2 margin,
    /// testing x first (right, left) and then z (up, down). A door within 0.2 on both axes keeps
    /// its direction and field. The matching field is pointed at this door, so after a turn UpDoor
    /// and the others follow the cube's orientation.
    /// </summary>
    private void recomputeOneDoorDirection(Door door)
    {

		// Right
        if (door.gameObject.transform.position.x > transform.position.x + 0.2)
        {
            door.setDirection(Token.right);
            RightDoor = door.gameObject;
        }
        else
        {
            if (door.gameObject.transform.position.x < transform.position.x - 0.2)
            {
                door.setDirection(Token.left);
                LeftDoor = door.gameObject;
            }
            else
            {
                if (door.gameObject.transform.position.z > transform.position.z + 0.2)
                {
                    door.setDirection(Token.up);
                    UpDoor = door.gameObject;
                }
                else
                {
                    if (door.gameObject.transform.position.z < transform.position.z - 0.2)
                    {
                        door.setDirection(Token.down);
                        DownDoor = door.gameObject;
                    }
                }
            }
        }
    }

    public void recomputeDoorsDirection()
    {
        // The list is taken before the loop because recomputeOneDoorDirection reassigns the four
        // fields; reading the fields inside the loop could visit one door twice and skip another.
        List<Door> copyAllDoors = new List<Door> { UpDoor.GetComponent<Door>(), LeftDoor.GetComponent<Door>(), DownDoor.GetComponent<Door>(), RightDoor.GetComponent<Door>() };

        while (copyAllDoors.Count > 0)
        {
            recomputeOneDoorDirection(copyAllDoors[0]);
            copyAllDoors[0].show();
            copyAllDoors.RemoveAt(0);
        }

        // The canvas goes back to a fixed rotation on each reset; changeRoom reorients it on the
        // next arrival.
        canvas.transform.rotation = Quaternion.LookRotation(-Vector3.up, new Vector3(0, -1, 0));
        canvas.gameObject.SetActive(true);
    }
    #endregion

	public List<Door> getDoors()
	{
        return allDoors;
	}

        public List<Door> getActiveDoors()
        {
            List<Door> result = new List<Door>();
            for (int i = 0; i < allDoors.Count; i++)
            {
                // isActiveAndEnabled counts only doors whose object is active in the hierarchy and
                // whose component is enabled.
                if (allDoors[i].isActiveAndEnabled)
                {
                    result.Add(allDoors[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first door in allDoors with that direction, or null when none has it.
        /// </summary>
        public Door getDoor(Token direction)
    {
        for (int i = 0; i < allDoors.Count; i++)
        {
            if (allDoors[i].getDirection() == direction) 
            {
                return allDoors[i];
            }
        }
        return null;
    }

	public Door getInverseDoor(Token direction)
	{
		// Maps the direction to the opposite side; any other token is looked up unchanged.
		switch (direction)
		{
			case Token.right:
				direction = Token.left;
				break;
			case Token.left:
				direction = Token.right;
				break;
			case Token.up:
				direction = Token.down;
				break;
			case Token.down:
				direction = Token.up;
				break;
		}
        return getDoor(direction);
	}

	public void clearDoorsColor()
	{
		for (int i = 0; i < allDoors.Count; i++)
		{
			allDoors[i].setColor(Token.white);
        }
	}

	/// <summary>
	/// Doors whose direction RoomDescription.isGood accepts are lightened; all others are darkened.
	/// </summary>
	public void showSolutions(RoomDescription _roomDesc)
	{
		for (int i = 0; i < allDoors.Count; i++)
		{
			if (_roomDesc.isGood(allDoors[i].getDirection()))
			{
				allDoors[i].lighten();
			}
			else
			{
				allDoors[i].darken();
			}
        }

	}
}
