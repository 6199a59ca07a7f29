/*
 * The shop: load opens it while the store answers, setUp shows the product buttons once connected
 * or a no-connection message. The Purchaser fills and drives the buttons it gets from here.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePanel : MonoBehaviour
{
	public GameObject products;
	public StoreButton[] storeButtons;
	public StoreButton restoreButton;
	public Text message;

	public void load()
	{
		products.SetActive(false);
		message.text = i18n.t("store.loading");
		GetComponent<PanelAlpha>().show();
	}

	public void setUp(bool _connected)
	{
		products.SetActive(_connected);
		message.text = _connected ? string.Empty : i18n.t("store.noconnection");
	}

	public StoreButton[] getStoreButtons()
	{
		return storeButtons;
	}

	public StoreButton getRestoreButton()
	{
		return restoreButton;
	}
}
