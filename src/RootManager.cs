/*
 * Base controller for a play scene. Start launches the world and level stored in LevelData through
 * the level manager. Direction input goes to whichever manager is current, and back loads the
 * scene at build index 1. startGame first resets the level manager, respawns the character when
 * asked, and clears humanHasClicked after half a second. Subclasses override inputDirection and
 * backPressed to give the same entry points menu behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class RootManager : MonoBehaviour {
	public LevelManager levelManager;
	public CubeManager currentManager;
	public Camera mainCamera;
	public bool swipeAllowed,
				humanHasClicked,
				swipping;
	/// <summary>
	/// Cleared by startGame and only read through isInMenu.
	/// </summary>
	private bool inMenu = true;

    //============================================================================
    //============================================================================
    // Initialisation
    //============================================================================
    //============================================================================
    void Awake () {
		Application.targetFrameRate = 60;
	}

	void Start () {
		startGame(LevelData.si_selectedWorld, LevelData.si_selectedLevel);
		currentManager = levelManager;
		swipeAllowed = true;
    }

	/// <summary>
	/// A respawn passes false both to setFirstRoom and to restartGame's third argument, so only a
	/// fresh start is flagged as a first entry.
	/// </summary>
	public void startGame ( int world, int level, bool respawn = false) {
		inMenu = false;
        levelManager.setFirstRoom(!respawn);
		currentManager = levelManager;
		levelManager.restartGame (world, level, !respawn);
		if (respawn) {
			levelManager.publicRespawnCharacter ();
		}
		// Started by name, so the reset of humanHasClicked happens 0.5 s after the restart rather
		// than immediately.
		StartCoroutine("humanCanClick");
	}

	public IEnumerator humanCanClick ()
	{
		yield return new WaitForSeconds(.5f);
        humanHasClicked = false;
	}
	public bool isSwipeAllowed()
	{
		return swipeAllowed;
	}

	public bool isInMenu()
	{
		return inMenu;
	}

	//============================================================================================
	// gestion des inputs et interractions avec le jeu
    //============================================================================================
	//"custom inputs"
	public virtual void inputDirection(Token direction)
	{
		// currentManager must already be assigned; both Start and startGame set it to
		// levelManager.
		currentManager.go(direction);
	}

	//fonction utile pour l'exterieur
    //============================================================================
	public void levelSelectionScene()
	{
        // Same build index that WorldManager reloads after a language change or a progress reset.
        SceneManager.LoadScene(1);
	}

	public virtual void backPressed()
	{
		levelSelectionScene();
	}

}
