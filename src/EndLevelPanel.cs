/*
 * The panel shown when a story level is finished: gold or silver, whether something was unlocked,
 * and the lives won with the first level. Once shown, it starts LevelManager.transitionFinished,
 * which hides it and goes back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndLevelPanel : MonoBehaviour
{
	public LevelManager levelManager;
	public Text title;
	public Text unlocked;
	public Text firstLevelReward;

	public void setUp(PanelType _type, bool _willUnlockWorld, bool _isFirstLevel)
	{
		// CubeManager passes Complete when the level was finished with a continue (complete 2).
		title.text = i18n.t((_type == PanelType.Complete) ? "end.silver" : "end.gold");
		unlocked.text = i18n.t("end.unlock");
		unlocked.gameObject.SetActive(_willUnlockWorld);
		firstLevelReward.text = i18n.t("end.lives");
		firstLevelReward.gameObject.SetActive(_isFirstLevel);
	}

	public void show()
	{
		GetComponent<PanelAlpha>().show();
		// Started on the manager: this panel is deactivated while the coroutine still runs.
		levelManager.StartCoroutine(levelManager.transitionFinished());
	}
}
