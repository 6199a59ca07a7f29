/*
 * Controls one world's page of the level menu: three cubes, with top, middle and bottom standing
 * for levels 0 to 2, plus a lock panel. setUp configures the panel and any cube not yet active
 * from the level status arrays. changeScene, unlockLevel, lockLevel and validateLevel update
 * LevelData and the matching LevelCubeMenu, and the three status changes also save.
 * debugRotateState is the click entry point from each cube. Start must run first because the later
 * methods index cubes.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMenu : MonoBehaviour
{

    public GameObject g_topCube;
    public GameObject g_middleCube;
    public GameObject g_bottomCube;
    public GameObject g_lockPanel;

    private int i_world;

    List<GameObject> cubes;

    void Start()
    {
        g_topCube.GetComponentInChildren<Canvas>().worldCamera = Camera.main;
        g_middleCube.GetComponentInChildren<Canvas>().worldCamera = Camera.main;
        g_bottomCube.GetComponentInChildren<Canvas>().worldCamera = Camera.main;

        cubes = new List<GameObject>() { g_topCube, g_middleCube, g_bottomCube };
    }
        
    public void setUp(int _worldIndex,int[] _levelUnlocked, int[] _levels, int _unlockdLevelNeeded = 0)
    {
        // The lock panel, with its gold and silver counts, appears only when levels remain to
        // unlock and the first level's status is 0.
        if (LevelData.remainingLevelToUnlock(_worldIndex) && (_levelUnlocked[0]==0))
        {
            g_lockPanel.GetComponent<PanelAlpha>().show( 0.0f);
            g_lockPanel.GetComponent<UnlockWorldPanel>().setGold(_worldIndex);
            g_lockPanel.GetComponent<UnlockWorldPanel>().setSilver(_worldIndex);
        }
        else
        {
            g_lockPanel.GetComponent<PanelAlpha>().hideNow();
        }

        // Cubes that are already active are skipped and keep their current state; _levelUnlocked
        // needs at least as many entries as _levels for the cubes that are set up.
        if (_levels.Length > 0&&!g_topCube.activeSelf)
        {
            g_topCube.SetActive(true);
            setUpCube(g_topCube, _levels[0], _levelUnlocked[0], 0);
        }

        if (_levels.Length > 1&&!g_middleCube.activeSelf)
        {
            g_middleCube.SetActive(true);
            setUpCube(g_middleCube, _levels[1], _levelUnlocked[1], 1);
        }

        if (_levels.Length > 2&&!g_bottomCube.activeSelf)
        {
            g_bottomCube.SetActive(true);
            setUpCube(g_bottomCube, _levels[2], _levelUnlocked[2], 2);
        }

        i_world = _worldIndex;
    }

    public void updateRemainingLevel()
    {
        g_lockPanel.GetComponent<UnlockWorldPanel>().setGold(i_world);
        g_lockPanel.GetComponent<UnlockWorldPanel>().setSilver(i_world);
    }

    public void setUpCube(GameObject _cube,int _roomCount, int _status, int _difficulty)
    {
        _cube.GetComponent<LevelCubeMenu>().initialize(_roomCount, _status, _difficulty);
    }

    public void changeScene(int level)
    {
        if (!Camera.main.GetComponent<WorldManager>().swipeAllowed)
            return;
        
        // Swiping is switched off before the camera moves, so the guard above rejects any further
        // click until WorldManager allows swiping again.
        Camera.main.GetComponent<WorldManager>().swipeAllowed = false;

        Camera.main.GetComponent<WorldManager>().goToCube(this, i_world, level);
        LevelData.si_selectedWorld = i_world;
        LevelData.si_selectedLevel = level;

        // level indexes cubes directly and must be 0 to 2; the chosen cube fades its canvas while
        // the other two hide.
        cubes[level].GetComponent<LevelCubeMenu>().launchGame();

        for (int i=0;i<cubes.Count;++i)
        {
            if (i != level)
            {
                cubes[i].GetComponent<LevelCubeMenu>().hide();
            }
        }
        LevelData.lt_levelType = LevelType.story;
    }

    public void hideAll()
    {
        for (int i=0;i<cubes.Count;++i)
        {
            cubes[i].GetComponent<LevelCubeMenu>().hide();
        }
            
        g_lockPanel.GetComponent<PanelAlpha>().hide(0.0f);
    }

    public void gotoPreviousWorld()
    {
        Camera.main.GetComponent<WorldManager>().inputDirection(Token.right);
    }

    public GameObject getCube(int level)
    {
        return cubes[level];
    }

    public void unlockLevel(int level)
    {
        cubes[level].GetComponent<LevelCubeMenu>().unlock();
        g_lockPanel.GetComponent<PanelAlpha>().hide(0.0f);
        LevelData.unlockLevel(i_world, level);
        LevelData.save();
    }

    public void lockLevel(int level)
    {
        cubes[level].GetComponent<LevelCubeMenu>().locked();
        // Only locking the first level brings the lock panel back, which matches the condition in
        // setUp.
        if(level==0)
            g_lockPanel.GetComponent<PanelAlpha>().show(0.0f);
        LevelData.lockLevel(i_world, level);
        LevelData.save();
    }

    public void validateLevel(int level, int level_complete = 2)
    {
        // level_complete defaults to 2, the first validated status; the Control cycle in
        // debugRotateState reaches 3 through WorldManager.
        LevelData.validateLevel(i_world, level, level_complete);
        cubes[level].GetComponent<LevelCubeMenu>().validated(level_complete);
        LevelData.save();
    }

    public void buttonClick(GameObject _button)
    {
        Camera.main.GetComponent<WorldManager>().buttonClicked(_button);
    }

	public void debugRotateState (int level) 
    {

        // With left Control held, each click advances the status 0 → 1 → 2 → 3 → 0: unlock, finish
        // with 2, finish with 3, then lock again.
        if(Input.GetKey(KeyCode.LeftControl))
        {
            switch(LevelData.getUnlockedWorld()[i_world][level])
            {
            case 0:
                unlockLevel(level);
                break;
                
            case 1:
                Camera.main.GetComponent<WorldManager>().handleLevelFinished(level, i_world, 2);
                break;
                
            case 2:
                Camera.main.GetComponent<WorldManager>().handleLevelFinished(level, i_world, 3);
                break;
                
            case 3:
                lockLevel(level);
                break;
            }
        }
        else
        {
            // Without Control, only statuses 1 to 3 open the level; a locked level with status 0
            // does nothing here.
            switch(LevelData.getUnlockedWorld()[i_world][level])
            {
            case 1:
            case 2:
            case 3:
                changeScene(level);
                break;
            }
        }
        
	}
}
