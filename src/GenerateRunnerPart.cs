/*
 * Pools a grid of physics fragments under this object and replays their flight in reverse. Start
 * builds partNumberWidth × partNumberHeight inactive copies of runnerPart and keeps their
 * Rigidbodies in bodyPart. generateRunnerPart then places them at a point, scatters them with
 * random impulses and tells each RunnerPart to record. rewindParts later switches them to
 * kinematic replay of those recordings and returns the longest flight time. clearParts and
 * deactivateParts switch collisions or visibility off across the whole pool.
 */
using UnityEngine; 
using System.Collections.Generic;
 
public class GenerateRunnerPart : MonoBehaviour
{
 	public GameObject runnerPart;
 	public bool explode;
    public int partNumberHeight = 5;
    public int partNumberWidth = 5;
    public float forceImpulse = 20;
    public float clearImpulse = 50;
    
    /// <summary>
    /// Rigidbodies of the pooled fragments, filled with width as the outer loop and height as the
    /// inner one; generateRunnerPart walks the same order, so index i names the same fragment in
    /// both.
    /// </summary>
    private List<Rigidbody> bodyPart = new List<Rigidbody>();
  
	// Use this for initialization
	public void Start () {
	    preloadRunnerPart();
	}

    private void preloadRunnerPart()
    {
        GameObject part = null;
        Vector3 pos = new Vector3(0, 0, 0);

        // Both offsets stay zero here, so the preloaded fragments stack in one vertical column;
        // the horizontal spread is applied only when generateRunnerPart repositions them.
        float offset_x = 0.0f;
        float offset_z = 0.0f;

        Vector3 localPosition = pos;
        localPosition += new Vector3(0, 1.0f, 0);

        for (int i=0; i<partNumberWidth; ++i)
        {
            for (int j=0; j<partNumberHeight; ++j)
            {
                // Integer division centres the grid: with the default 5 rows, j-(5/2) gives -2..2,
                // so heights run from -0.2 to 0.2 around the raised origin.
                Vector3 posWidth = new Vector3(((i-(partNumberWidth/2))*offset_x)*0.1f, ((j-(partNumberHeight/2))*0.1f), ((i-(partNumberWidth/2))*offset_z)*0.1f);

                part = (GameObject)Instantiate(runnerPart, localPosition+posWidth, Quaternion.identity);
                part.transform.parent = gameObject.transform;
                // Fragments stay hidden until generateRunnerPart activates them.
                part.SetActive(false);
                bodyPart.Add(part.GetComponent<Rigidbody>());
            }
        }



    }
 
    public void generateRunnerPart(Vector3 position, Vector3 orientation)
    {
        Vector3 hitDirection = new Vector3(0.0f, 0.0f, 0.0f);

        float offset_x = 0.0f;
        float offset_z = 0.0f;

        // Orientation picks the spread axis: forward or back lays the columns along x, right or
        // left along z; any other vector leaves both offsets zero and stacks every column at the
        // same spot.
        if (orientation == Vector3.forward || orientation == Vector3.back)
        {
            offset_x = 1.0f;
        }

        if (orientation == Vector3.right || orientation == Vector3.left)
        {
            offset_z = 1.0f;
        }

        position += new Vector3(0, 1.0f, 0);


        if (LevelData.audio_on)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().time = 0.0f;
            GetComponent<AudioSource>().pitch = 1.0f;
            GetComponent<AudioSource>().Play();
        }

        // Walks the pool in the order it was filled, so width × height must not grow after Start,
        // or the index would run past the list.
        int i = 0;

        for (int j=0; j<partNumberWidth; ++j)
        {
            for (int k=0; k<partNumberHeight; ++k)
            {
                Vector3 posWidth = new Vector3(((j-(partNumberWidth/2))*offset_x)*0.1f, ((k-(partNumberHeight/2))*0.1f), ((j-(partNumberWidth/2))*offset_z)*0.1f);

                bodyPart[i].transform.position = position+posWidth;
                bodyPart[i].transform.rotation = Quaternion.identity;
                bodyPart[i].velocity = Vector3.zero;
                bodyPart[i].gameObject.SetActive(true);
                // Pose, velocity and the kinematic flag are reset before recording starts below,
                // so each fragment's first recorded frame is its spawn pose rather than where it
                // last landed.
                bodyPart[i].isKinematic = false;

                i++;
            }
        }

        for (int j=0; j<bodyPart.Count; ++j)
        {
            // Each impulse component is drawn independently from [-forceImpulse, forceImpulse],
            // for example -20..20 with the default, so every fragment gets its own direction and
            // strength.
            float randFX = Random.Range(-forceImpulse, forceImpulse);
            float randFY = Random.Range(-forceImpulse, forceImpulse);
            float randFZ = Random.Range(-forceImpulse, forceImpulse);

            hitDirection = new Vector3(randFX, randFY, randFZ);

            bodyPart[j].detectCollisions = true;
            bodyPart[j].GetComponent<RunnerPart>().StartRecording();
            bodyPart[j].AddForce(hitDirection,ForceMode.Impulse);
        }
    }
    
    public void clearParts()
    {
        for (int j=0; j<bodyPart.Count; ++j)
        {
            // The Unity null test skips fragments whose object has been destroyed.
            if(bodyPart[j])
                bodyPart[j].detectCollisions = false;
        }
    }
    
    public void deactivateParts()
    {
        for (int j=0; j<bodyPart.Count; ++j)
        {
            if(bodyPart[j])
                bodyPart[j].gameObject.SetActive(false);
        }
    }
    
    public float rewindParts()
    {
        // Longest recording across all fragments; every replay is given maxFrame so shorter ones
        // wait before moving and all of them finish on the same physics step.
        int maxFrame = 0;
        float maxTime = 0.0f;

        for (int j=0; j<bodyPart.Count; ++j)
        {
            if (bodyPart[j]!=null)
            {
                float totalTime = bodyPart[j].GetComponent<RunnerPart>().totalTime;
                maxFrame = (bodyPart[j].GetComponent<RunnerPart>().totalFrame <= maxFrame) ? maxFrame : bodyPart[j].GetComponent<RunnerPart>().totalFrame;
                maxTime = (totalTime > maxTime) ? totalTime : maxTime;
            }
        }

        for (int j=0; j<bodyPart.Count; ++j)
        {
            if(bodyPart[j]!=null)
            {
                bodyPart[j].gameObject.SetActive(true);
                // Kinematic with collisions off, so only the replayed transforms move the
                // fragments and they cannot push each other during the rewind.
                bodyPart[j].isKinematic = true;
                bodyPart[j].detectCollisions = false;
            
                bodyPart[j].GetComponent<RunnerPart>().StartReplay(maxFrame);
            }
        }


        if (LevelData.audio_on)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().time = 1.632f;
            // A negative pitch plays the clip backwards from the 1.632 s mark; the same offset is
            // subtracted from maxTime for the scheduled start.
            GetComponent<AudioSource>().pitch = -1.0f;
            GetComponent<AudioSource>().PlayScheduled(maxTime-1.632f);
        }

        // Callers receive the longest recorded flight time in seconds.
        return maxTime;
    }

}
