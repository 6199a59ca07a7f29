/*
 * The settings panel's invite button: its label, redrawn after a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvitButton : MonoBehaviour
{
	public Text label;

	void Start()
	{
		refresh();
	}

	public void refresh()
	{
		label.text = i18n.t("settings.invite");
	}
}
