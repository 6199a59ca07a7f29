/*
 * Turns a one-finger swipe, or an arrow or axis key when no finger is down, into a single
 * direction input sent to RootManager, but only while RootManager allows swipes. Escape is always
 * forwarded as a back press. Update follows one finger id per gesture: Began resets the gesture,
 * Moved may fire once the drag is long enough, and Ended can also fire on a short, fast flick.
 * couldBeSwipe limits each gesture to one direction, and moves or releases over objects tagged
 * PreventSwipe never count as a swipe.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.EventSystems;

public class SwipeScript : MonoBehaviour
{
	private Vector2 fingerStartPos = Vector2.zero;
	private Vector2 fingerMovePos = Vector2.zero;
	private float fingerStartTime;
	private bool couldBeSwipe;
	private bool pressedKeyboard;

	private float minSwipeDist = 70f; //long swipe
	private float speedThreshold = 225f; //swip speed

	private float[] velocity = new float[2];

	private int fingerId = -1;

	public RootManager rootManager;

	/// <summary>
	/// Raycasts all UI at the mouse position and returns true only when at least one hit object is
	/// tagged PreventSwipe, so an empty hit list gives false.
	/// </summary>
	bool IsPointerOverUIButton() {
        bool isOverPreventSwipe = false;

        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        foreach (RaycastResult r in results)
        {
            if (r.gameObject.tag == "PreventSwipe")
            {
                isOverPreventSwipe = true;
            }
        }
            

        return results.Count > 0 && isOverPreventSwipe;
    }

	/// <summary>
	/// Length is measured from the gesture's start point, and speed from the step since the last
	/// call. The swipe fires when the length is over 70, or, only on release, when the smoothed
	/// speed is over 225. The larger axis picks the direction: a drag 100 right and 40 down sends
	/// right.
	/// </summary>
	private bool handleSwipe(Touch touch, bool atEnd = false)
	{
        float fingerDiffTime = Time.time - fingerStartTime;
        // The timer is reset on every call, so the next speed uses only the time since this step.
        fingerStartTime = Time.time;

        Vector2 velocityMove = touch.position - fingerMovePos;

        float curVelocity = velocityMove.magnitude;

        //calculate how long swipe is
        Vector2 gestureDist = touch.position - fingerStartPos;
        float swipeLength = gestureDist.magnitude;
        fingerMovePos = touch.position;

        //calculate speed variation
        velocity[1] = curVelocity / fingerDiffTime;
        // This works out to a quarter of the old filtered speed plus the new raw speed: 200 and
        // 800 give 250.
        float velocityFilter = ((velocity[0] + velocity[1]) / 2) - ((velocity[0] + velocity[1]) / 4);
        velocity[0] = velocityFilter;

        //detect for long swipe and detect speed variation
        if (swipeLength > minSwipeDist || (velocityFilter > speedThreshold && atEnd == true))
        {
            Vector2 swipe = touch.position - fingerStartPos;

            Vector2 dir = Vector2.zero;

            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
            {
                dir = Vector2.right * Mathf.Sign(swipe.x);
                if (dir.x != 0)
                {
                    if (dir.x > 0)
                    {
                        rootManager.inputDirection(Token.right);
                    }
                    else
                    {
                        rootManager.inputDirection(Token.left);
                    }
                }
            }
            else
            {
                dir = Vector2.up * Mathf.Sign(swipe.y);
                if (dir.y != 0)
                {
                    if (dir.y > 0)
                    {
                        rootManager.inputDirection(Token.up);
                    }
                    else
                    {
                        rootManager.inputDirection(Token.down);
                    }
                }
            }
            // True tells the caller a direction was sent, so this gesture stops accepting swipes.
            return true;
        }


        return false;
    }

    private void touchDown(Touch touch)
    {
        // Clears the state of the previous gesture, including both speed slots, so speed from an
        // earlier finger never carries over.
        rootManager.swipping = false;
        couldBeSwipe = true;
        fingerStartTime = Time.time;
        fingerStartPos = touch.position;
        fingerMovePos = touch.position;
        velocity = new float[2];
    }

    private void Update()
    {
        if (rootManager.isSwipeAllowed())
        {
			//first touch that give a finger id for this gesture
			if (Input.touchCount == 1 && fingerId == -1)
			{
				fingerId = Input.touches[0].fingerId;
			}

			if (Input.touchCount > 0) 
			{
				foreach (Touch touch in Input.touches)
				{
					if (touch.fingerId == fingerId)
					{
						if (touch.phase == TouchPhase.Began)
						{
							touchDown(touch);
						} else if (touch.phase == TouchPhase.Moved) 
						{
							if (IsPointerOverUIButton ()) {
							
							} else {
                                if (couldBeSwipe == true)
                                {
                                    if (handleSwipe(touch, false))
                                    {
                                        couldBeSwipe = false;
                                    }
                                }
							}
						}
						else if (touch.phase == TouchPhase.Ended)
						{
							// Freeing the id lets the next single touch start a new gesture.
							fingerId = -1;

							if (IsPointerOverUIButton ()) 
							{
								//ignore input when echap or ok button pressed
								couldBeSwipe = false;
								rootManager.swipping = false;
							} 
							else
							{
								if (couldBeSwipe == true)
								{
									// Only a release may count a short, fast flick, through the
									// speed test.
									handleSwipe (touch, true);
								}
                                couldBeSwipe = false;
							}
						}
						else if (touch.phase == TouchPhase.Canceled) 
						{
							couldBeSwipe = false;
							fingerId = -1;
						}
					}
				}
			} 
			else if(pressedKeyboard == false)
			{
				//press a key
				pressedKeyboard = true;


				// Horizontal is checked before vertical, so a diagonal press sends only left or
				// right. If both axes read zero, the press is not latched.
				if (Input.GetAxis("Horizontal") > 0)
				{
					rootManager.inputDirection(Token.right);
				}
				else if (Input.GetAxis("Horizontal") < 0)
				{
					rootManager.inputDirection(Token.left);
				}
				else if (Input.GetAxis("Vertical") > 0)
				{
					rootManager.inputDirection(Token.up);
				}
				else if (Input.GetAxis("Vertical") < 0)
				{
					rootManager.inputDirection(Token.down);
				}
				else if (Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0)
				{
					pressedKeyboard = false;
				}
			} 
			else 
			{
				//release a key
				if (Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0)
				{
					pressedKeyboard = false;
				}
			}
        }
        // Escape is read even when swipes are not allowed, so back works in every state.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            rootManager.backPressed();
        }
    }
}
