using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// This Script must be placed for each star in the select star panel. With help of this script the color of 
/// stars is changing and deciding the given game rating and showing it on screen.
/// </summary>
public class RateStarsSelector : MonoBehaviour, ISelectHandler
{
		// whether the rate star is selected
		private	bool selected { get; set; }

		// button location of the rate star before this star
		[SerializeField]
		private	Button previousStarButton;

  	// star image with full of stars color
		[SerializeField]
		private	GameObject selectedImage;
    
  	// star image with empty stars color
		[SerializeField]
		private	GameObject deselectedImage;
    	
		// this function is called at selecting the star
    public void OnSelect(BaseEventData eventData)
    {
				ChangeImageAtSelect();
				selected = true;
    }
    
    public void ChangeImageAtSelect()
    {
				deselectedImage.SetActive(false);
				selectedImage.SetActive(true);

        if (previousStarButton != null)
            previousStarButton.GetComponent<RateStarsSelector>().ChangeImageAtSelect();
    }

    public void ChangeImageAtDeselect()
    {
        deselectedImage.SetActive(true);
        selectedImage.SetActive(false);

        if(previousStarButton != null)
            previousStarButton.GetComponent<RateStarsSelector>().ChangeImageAtDeselect();
    }
}
