/*
 * Shows the lives won (a video, a purchase or the daily gift), already added to LevelData by the
 * caller, and makes the lives counter rise to them.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPanel : MonoBehaviour
{
	public LifeHandler lifeHandler;
	public Text message;
	public Text quantity;
	public Text nextIn;

	public void SetRewardQuantity(int _amount, float _delay, string _key)
	{
		message.text = i18n.t(_key);
		nextIn.text = string.Empty;
		show(_amount, _delay);
	}

	public void ShowDailyReward(int _amount, string _nextIn)
	{
		message.text = i18n.t("reward.daily");
		nextIn.text = i18n.t("reward.next").Replace("$", _nextIn);
		show(_amount, 0f);
	}

	void show(int _amount, float _delay)
	{
		quantity.text = "+" + _amount;
		GetComponent<PanelAlpha>().show(_delay);
		lifeHandler.AddAnimatedLife(_amount);
	}
}
