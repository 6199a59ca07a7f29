/*
 * Keeps one music player alive across scene loads: a second instance destroys itself in Awake, and
 * the survivor loops m_backgroundMusic from Start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioClip m_backgroundMusic;
    public AudioSource m_source;


    void Awake()
	{
		if ( FindObjectsOfType<SoundManager>().Length > 1 )
		{
			Destroy( this.gameObject );
		}
		else
		{
			DontDestroyOnLoad( this.gameObject );
		}
	}

	// Use this for initialization
	void Start () {

		m_source.loop = true;
        m_source.clip = m_backgroundMusic;
        m_source.Play();

    }

}
