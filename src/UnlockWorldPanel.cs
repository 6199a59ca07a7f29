/*
 * Fills the world unlock panel with how many gold and silver levels are needed. Each progress
 * count is capped at its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockWorldPanel : MonoBehaviour 
{
	[SerializeField] Text gold;
	[SerializeField] Text goldCompletion;
	[SerializeField] Text silver;
	[SerializeField] Text silverCompletion;

	public void setGold(int _worldIndex)
	{
		int goldToUnlock = LevelData.getGoldToUnlock (_worldIndex);

		// When no gold is needed, the gold row is hidden and the silver row moves up to y -40.
		if (goldToUnlock <= 0) 
		{
			gold.transform.parent.gameObject.SetActive (false);
			silver.transform.parent.transform.localPosition = new Vector3 (silver.transform.parent.transform.localPosition.x, -40f, silver.transform.parent.transform.localPosition.z);
		}

		gold.text = i18n.t ("world.unlock.gold").Replace ("$", goldToUnlock.ToString ());
		// Example: 12 gold earned against 10 needed shows 10/10.
		goldCompletion.text = Mathf.Min(LevelData.levelsGold(), goldToUnlock) + "/" + goldToUnlock.ToString ();
	}

	public void setSilver(int _worldIndex)
	{
		int silverToUnlock = LevelData.getSilverToUnlock (_worldIndex);
		string key = "world.unlock.silver";
		if (silverToUnlock > 1)
		{
			key += "s";
		}


		silver.text = i18n.t (key).Replace ("$", silverToUnlock.ToString ());
		silverCompletion.text = Mathf.Min(LevelData.levelsSilver(), silverToUnlock) + "/" + silverToUnlock.ToString ();
	}
}
