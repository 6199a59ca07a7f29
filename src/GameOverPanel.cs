/*
 * Chooses which buttons the game-over panel shows: share in endless mode, shop in story mode, and
 * the no-ads button only while hasNoAds is false. Other level types leave share and shop as they
 * were, and an unassigned no-ads button is skipped.
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject shareButton;
	[SerializeField]
	private GameObject shopButton;
	[SerializeField]
	private GameObject noAdButton;

	// Use this for initialization
	void Start ()
	{
		updateUI ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void updateUI(){

		switch (LevelData.lt_levelType) {
		case LevelType.endless:
			shareButton.SetActive (true);
			shopButton.SetActive (false);
			break;
		case LevelType.story:
			shopButton.SetActive (true);
			shareButton.SetActive (false);
			break;
		}

		if (LevelData.hasNoAds () && noAdButton != null)
			noAdButton.SetActive (false);
		else if (noAdButton != null)
			noAdButton.SetActive (true);

	}
}
