/*
 * Fills a store entry's price, title and description labels, and when buy runs it hands productId
 * to the action given to setBuyAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class StoreButton : MonoBehaviour {

				[SerializeField]
				private Text _prizeText;
				[SerializeField]
				private Text _dataText;
				[SerializeField]
				private Text _titleText;

	public string productId;

	Action<string> a_purchase;

	public void setPrizeText(string text){
				_prizeText.text = text;
	}

	public void setDataText(string text){
		_dataText.text = text;
	}

	public void setTitleText(string text){
		_titleText.text = text;
	}

	public void setup(string _prize, string _title, string _description){
		setPrizeText (_prize);
		setTitleText (_title);
		setDataText (_description);
	}

	public void setBuyAction(Action<string> _action){
		a_purchase = _action;
	}

	public void buy(){
		// setBuyAction must run before buy; with no action set, this delegate call throws
		// NullReferenceException.
		a_purchase (productId);
	}
}
