/*
 * Moves the player character between the room centre and a door of the cube. go starts a run
 * outward in a direction, the door trigger hands the room change to the CubeController, and once
 * the cube rotates, reEnter runs the character back in from the opposite side. FixedUpdate
 * advances a shared animationTimer while the cube is still, and moveFromTimer turns it into a
 * position and an animation speed, eased by curveIn or curveOut depending on slowDown. rewindMove,
 * or a second go during a run, sends the character back to restPosition instead, and hasHit keeps
 * a door from being handled twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerControler : MonoBehaviour
{
    private ThirdPersonCharacter m_Character;

    private Token m_direction = Token.nothing;
    public CubeController cubeController;

    /// <summary>
    /// Ranges from 0.5 to 1 and is also the speed passed to ThirdPersonCharacter.Move.
    /// </summary>
    public float accelerationForAnim; //use for the animation only
    private float animationTimer;
    private Vector3 restPosition = new Vector3(0f, 0f, 0f);
    private Vector3 startPosition = new Vector3(0f, 0f, 0f);
    private Vector3 targetPosition = new Vector3(0f, 0f, 0f);
    public float speedStart = 0.5f;
    public float animationLength = 1f;
    public float halfCubeDist = 1.5f;
    public float audioRunSpeed =1f;
    public float teleportPositionOffset = 1.5f;
    public float turningTime =0.1f;
    private bool shouldMove;

    public bool isMoving;
    public bool hasHit;
    private bool playDoorHitSound = true;
    public AudioSource m_stepSource;
    public AudioSource m_teleportSource;
    public AudioSource m_validate;
    public List<AudioClip> ml_validatingSound;
    private int mi_validatingSoundIndex;

    public float playerUpPosition;

    AnimationCurve curveIn = new AnimationCurve();
    AnimationCurve curveOut = new AnimationCurve();

    public bool rewind;
    public bool slowDown;
    public float timeAtGameOver;

	// Use this for initialization
	void Start ()
	{
        // Both curves run from 0 to 1; curveIn smooths its first key and curveOut its last.
        curveIn.AddKey(0f, 0f);
        curveIn.AddKey(1f, 1f);
        curveIn.SmoothTangents(0,1);

        curveOut.AddKey(0f, 0f);
        curveOut.AddKey(1f, 1f);
        curveOut.SmoothTangents(1, 1);
	    m_Character = GetComponent<ThirdPersonCharacter>();
	}

    public void resetPosition()
    {
        animationTimer = 0;
        isMoving = false;
        hasHit = false;
        shouldMove = false;
        m_Character.StopRunning();
        m_direction = Token.nothing;
        transform.position = restPosition;
        rotateToDirection();
    }

    public void gameOver()
    {
        gameObject.SetActive(false);
        // Stores the timer less one frame time.
        timeAtGameOver = animationTimer - Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Door" && !hasHit)
        {
            hasHit = true;
            timeAtGameOver = animationLength;
            // Only a false result plays the teleport sound; either way, the character is parked
            // far outside the room until moveFromTimer places it again.
            bool wrongDoor = cubeController.changeRoom(other.gameObject);

            if (!wrongDoor)
            {
                if (LevelData.audio_on)
                {
                    m_teleportSource.Stop();
                    m_teleportSource.pitch = 1f;
                    m_teleportSource.Play();
                }
            }
            m_Character.transform.localPosition = new Vector3(1000, 0, 0);
        }
    }

    void FixedUpdate()
    {
        // hasHit is cleared only once the cube has actually started turning, so reEnter waits for
        // the room change.
        if (hasHit && cubeController.isCubeRotating())
        {
            m_stepSource.Pause();
            reEnter();
            hasHit = false;
        }
        if (shouldMove)
        {
            // The timer is frozen while the cube rotates; inside FixedUpdate, Time.deltaTime is
            // the fixed step.
            if (!cubeController.isCubeRotating())
            {
                if (!m_stepSource.isPlaying && LevelData.audio_on)
                {
                    m_stepSource.Play();
                }
                animationTimer += Time.deltaTime;
                moveFromTimer();
            }
            // Ends any move, outward or back, once the timer passes animationLength.
            if (animationTimer > animationLength)
            {
                isMoving = false;
                accelerationForAnim = 0f;
                animationTimer = 0;
                shouldMove = false;
                rewind = false;
                m_Character.StopRunning();
                m_stepSource.Pause();
                if (hasHit)
                    hasHit = false;
            }
        }
    }

    public bool isBeforeTeleport()
    {
        // True while an outward run has not yet reached a door; rewindMove uses it to choose its
        // starting point.
        return animationTimer < animationLength && !hasHit;
    }

    public bool isRunning()
    {
        return animationTimer > 0 && isMoving;
    }

    public bool reenterOrrewinding()
    {
        return animationTimer > 0 && !isMoving && slowDown;
    }

    public Token getDirection()
    {
        return m_direction;
    }

    public void moveFromTimer()
    {
        
        // The default halfCubeDist of 1.5 gives 0.75.
        float halfCube = halfCubeDist / 2f;

        // A rewind keeps the current facing, so the character backs away instead of turning round.
        if (!rewind)
            rotateToDirection();

        float t = curveIn.Evaluate(animationTimer / animationLength);
        Vector3 pathPosition = Vector3.Lerp(startPosition, targetPosition, t);

        if (slowDown)
        {
            t = curveOut.Evaluate(animationTimer / animationLength);
            // Slowing down uses curveOut and lowers the speed from 1 to 0.5; otherwise the speed
            // rises with the same eased t, so t = 0.5 gives 0.75.
            accelerationForAnim = Mathf.Lerp(1f, 0.5f, t);
        } 
        else
        {
            accelerationForAnim = Mathf.Lerp(0.5f, 1f, t);
        }

        // Only the Move input is scaled; the local position is set directly from pathPosition.
        Vector3 finalPath = pathPosition * accelerationForAnim * halfCube;
        m_Character.transform.localPosition = pathPosition;
        

        m_Character.Move(finalPath, accelerationForAnim);
    }

    public void rewindMove()
    {
        // Before reaching a door it rewinds from where it stands; otherwise it starts from the
        // doorway point along the current direction.
        if (isBeforeTeleport()) //hit and rewind bug fix.
        {
            startPosition = m_Character.transform.localPosition;
        }
        else
        {
            startPosition = getOrientationVector(Token.transparent) * halfCubeDist;
        }
        targetPosition = restPosition;
        animationTimer = 0;
        m_stepSource.time = 0.5f;
        // Negative pitch plays the footsteps backwards.
        m_stepSource.pitch = -audioRunSpeed;
        slowDown = true;
        rewind = true;
        // Also stops OnTriggerEnter from handling a door during the rewind.
        hasHit = true;//a rewind will act as a "hit" 
        shouldMove = true;
        isMoving = false;    
    }

    public void reEnter()
    {
        animationTimer = 0;
        // Enters from the side opposite the direction it left by, using TokenHandle.inverse.
        startPosition = getOrientationVector(TokenHandle.inverse(m_direction)) * halfCubeDist;
        targetPosition = restPosition;
        slowDown = true;
        rewind = false;
        shouldMove = true;
        isMoving = false;
        if (LevelData.audio_on)
        {
            m_teleportSource.Stop();
            m_teleportSource.pitch = -1f;
            m_teleportSource.time = 0.22f;
            m_teleportSource.PlayScheduled(0.5f);
        }
    }

    public void go(Token direction)
    {
        playDoorHitSound = true;
        m_direction = direction;
        startPosition = m_Character.transform.localPosition;

        // A second go while moving turns the run around: with length 1, timer 0.3 and a 0.02
        // frame, the timer becomes 0.68, so the 0.32 seconds already spent going out are spent
        // coming back. Clamp01 caps the value at 1 whatever animationLength is.
        if (isMoving)
        {
            animationTimer = Mathf.Clamp01(animationLength - animationTimer - Time.deltaTime);
            targetPosition = restPosition;
            shouldMove = true;
            slowDown = true;

        } else
        {
            targetPosition = getOrientationVector(Token.transparent) * halfCubeDist ;
            // Token.nothing only records the direction and does not start a run.
            shouldMove = (m_direction == Token.nothing) ? false : true;
            slowDown = false;
        }
        if (shouldMove && LevelData.audio_on)
        {
            m_stepSource.Stop();
            m_stepSource.pitch = audioRunSpeed;
            m_stepSource.Play();
        }
        rewind = false;
        isMoving = true;

    }

    public Vector3 getOrientationVector(Token _token = Token.transparent)
    {
        Vector3 vec = new Vector3();

        // Token.transparent means use the current direction.
        Token tok = m_direction;
        if (_token !=Token.transparent)
            tok = _token;

        switch (tok)
        {
            case Token.down:
                // playerUpPosition is added as height before normalising, so a non-zero value
                // tilts the unit vector upward; with 0 this case gives (0, 0, -1).
                vec = new Vector3( 0, playerUpPosition, -1f);
                break;
            case Token.up:
                vec = new Vector3(0, playerUpPosition, 1f);
                break;
            case Token.left:
                vec = new Vector3(-1f, playerUpPosition, 0);
                break;
            case Token.right:
                vec = new Vector3(1f, playerUpPosition, 0);
                break;
            case Token.nothing:
                // Token.nothing points from the world origin toward the character's world
                // position; any other token leaves a zero vector, which Normalize keeps at zero.
                vec = m_Character.transform.position;
                break;
        }

        vec.Normalize();
        return vec;
    }

    public void rotateToDirection()
    {
        switch (m_direction)
        {
            case Token.down:
                m_Character.transform.localRotation = Quaternion.Euler(0, 180, 0);
                break;
            case Token.up:
                m_Character.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case Token.left:
                m_Character.transform.localRotation = Quaternion.Euler(0, -90, 0);
                break;
            case Token.right:
                m_Character.transform.localRotation = Quaternion.Euler(0, 90, 0);
                break;
            case Token.nothing:
                // Faces the origin when the character's squared distance from it exceeds
                // playerUpPosition; otherwise it looks along +z.
                if (m_Character.transform.position.sqrMagnitude > playerUpPosition)
                    m_Character.transform.localRotation = Quaternion.LookRotation(-m_Character.transform.position, Vector3.up);  
                else
                    m_Character.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
        }
    }
}
