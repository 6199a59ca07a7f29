/*
 * Records a fragment's flight as a list of poses on each physics step and later plays it back in
 * reverse. StartRecording seeds the lists and starts capture. Recording ends when the body settles
 * or falls below destroyDistance, and either case sets totalFrame and totalTime. StartReplay
 * reverses the lists so FixedUpdate can pop poses from the front.
 */
using UnityEngine; 
using System.Collections.Generic;

public class RunnerPart : MonoBehaviour
{

	public AudioSource m_hit;
	public bool record;
	public bool replay;
	
	private List<Vector3> recordedPosition;
	private List<Quaternion> recordedRotation;

    private int currentFrame;

	public int totalFrame;
	public float totalTime;

    public float startTime;
    public float destroyDistance = -10;

	private float _epsilon = 0.01f;

    void Awake()
    {
        recordedPosition = new List<Vector3>();
        recordedRotation = new List<Quaternion>();
    }

	void FixedUpdate ()
    {
	    // A fragment that falls below destroyDistance while not replaying is hidden, and its
	    // recording is closed at the frames captured so far.
	    if (transform.position.y < destroyDistance && !replay)
        {
            gameObject.SetActive(false);
            totalFrame = recordedPosition.Count;
            totalTime = Time.time-startTime;
            record = false;
        }

        if(record)
        {
        
	        int lastFrame = recordedPosition.Count-1;
        
            // Starts above the 0.01 threshold so a pose is always stored when the list is empty.
            Vector3 difference = new Vector3(1.0f,1.0f,1.0f);
        
            if (lastFrame >= 0)
                difference = transform.position - recordedPosition[lastFrame];
        
	        if (difference.magnitude>_epsilon)
	        {
	            recordedPosition.Add(transform.position);
            
	            recordedRotation.Add(transform.rotation);
	        }
	        else if (recordedPosition.Count>5)
	        {
                record = false;
		        totalFrame = recordedPosition.Count;
		        totalTime = Time.time-startTime;
	        }
        }
        else if (replay)
        {
            
            // Waits while currentFrame exceeds the poses left; with maxFrame 100 and 60 poses,
            // playback starts after 40 steps and ends on the same step as the longest fragment.
            if (recordedPosition.Count>0 && recordedPosition.Count>=currentFrame)
            {
                transform.position = recordedPosition[0];
                recordedPosition.RemoveAt(0);
                
                transform.rotation = recordedRotation[0];
                recordedRotation.RemoveAt(0);
            }
            else if (recordedPosition.Count==0)
            {
                replay = false;
            }
            
            currentFrame--;
        }
            
	}
	
	public void StartRecording()
	{
        totalTime = 0.0f;
        startTime = Time.time;

        recordedPosition.Clear();
        recordedPosition.Add(transform.position);

        recordedRotation.Clear();
        recordedRotation.Add(transform.rotation);

        record = true;
        replay = false;
    }
    
    public void StartReplay(int frameCount)
    {
        currentFrame = frameCount;
            
        record = false;
            
        recordedPosition.Reverse();
        recordedRotation.Reverse();

        replay = true;
	} 
}
