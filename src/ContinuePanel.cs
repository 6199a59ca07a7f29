/*
 * Runs the continue dialog shown when play stops. It fills the step and life labels, picks which
 * continue buttons to show (life, paid pack, rewarded video), and appears only if at least one
 * button is available. setPurchaser must run before activateButtons, which calls _purchaser and
 * its AdInitializer component. activateButtons sets buttonsShown, which showPanel then reads, so
 * activateButtons must run before showPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanel : MonoBehaviour {

    [SerializeField] LevelManager 	levelManager;
	[SerializeField] LifeHandler 	lifeHandler;
	[SerializeField] Text 			remainingStep;
    [SerializeField] Text 			reaminingLifes;
    [SerializeField] Button 		_continueLifeButton;
    [SerializeField] Button 		_continueBuyButton;
    [SerializeField] Button 		_continueVideoButton;
    [SerializeField] Text 			_continueBuyButtonPrice;
    [SerializeField] Text 			_continueBuyButtonTitle;
    private Purchaser 				_purchaser;
    /// <summary>
    /// Number of continue options made visible by the last activateButtons call; showPanel will not
    /// show the panel while it is zero.
    /// </summary>
    private int						buttonsShown;
    [SerializeField] Text _endlessDisclaimer;
    public void setPurchaser(Purchaser purchaser)
    {
        _purchaser = purchaser;
        // Registers this panel with the purchaser.
        _purchaser.setContinuePanel(this);
        _continueBuyButtonPrice.text = _purchaser.getProductPrice("inGameLifePack");
        _continueBuyButtonTitle.text = _purchaser.getProductTitle("inGameLifePack");
    }

    public void setRemainingSteps(int _step)
    {
		if(LevelData.lt_levelType == LevelType.endless)
		{
			remainingStep.text = i18n.t("world.passed") + " " + _step.ToString(); 
		}
		else
		{
			remainingStep.text = i18n.t("game.continue.rooms") + " " + _step.ToString(); 
		}
    }
    public void setRemainingLifes(int _lifes)
    {
		reaminingLifes.text = _lifes.ToString();
    }

    public void setDisclaimer()  {
		if(LevelData.lt_levelType == LevelType.endless)
		{
			_endlessDisclaimer.gameObject.SetActive(true);
		}
		else
		{
			_endlessDisclaimer.gameObject.SetActive(false);
		}
    }
    public void activateButtons(int _lifes)
    {	
		setDisclaimer();

		buttonsShown = 0;
		// The life and buy buttons never show together: with no lives, the buy button takes the
		// place of the life button, but only if the purchaser is initialized.
		if(_lifes<=0)
        {
            deactivateLifeButton();
            if(_purchaser.IsInitialized())
            {
                activateBuyButton();
                buttonsShown++;
            }else{
                deactivateBuyButton();
            }
            
        }
        else
        {
            activateLifeButton();
			buttonsShown++;
            deactivateBuyButton();
        }
        
		// The video option is decided on its own, so with 2 lives and a loaded video, buttonsShown
		// ends at 2.
		if(_purchaser.GetComponent<AdInitializer>().isVideoLoaded())
		{
			activateVideoButton();
			buttonsShown++;
		}
		else
		{
			deactivateVideoButton();
		}



    }
    
    public void activateBuyButton()
    {
        _continueBuyButton.gameObject.SetActive(true);
    }
    public void deactivateBuyButton()
    {
        _continueBuyButton.gameObject.SetActive(false);
    }
	public void activateVideoButton()
	{
		_continueVideoButton.gameObject.SetActive(true);
	}
	public void deactivateVideoButton()
	{
		_continueVideoButton.gameObject.SetActive(false);
	}
    public void activateLifeButton()
    {
        _continueLifeButton.gameObject.SetActive(true);
    }
    public void deactivateLifeButton()
    {
        _continueLifeButton.gameObject.SetActive(false);
    }

    public void buy()
    {
        _purchaser.BuyProductFromInGame("inGameLifePack");
    }

    public void continueGame(int quantity = 0)
    {   
        // With the default quantity of 0, no lives are added, but levelManager.beforeContinueGame
        // still runs.
        if (quantity > 0)
        {
            lifeHandler.addLifeNow(quantity);    
        }
        levelManager.beforeContinueGame();

    }
    public bool showPanel()
    {
		if(buttonsShown>0)
        {
	        // Fades the panel in and restarts the child Counter.
	        this.GetComponent<PanelAlpha>().show(0);
	        this.GetComponentInChildren<Counter>().restart(); 
			return true;
		}
		return false;
    }
}
