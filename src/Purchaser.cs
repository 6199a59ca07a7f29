using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


	// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
	public class Purchaser : MonoBehaviour, IStoreListener
	{
    const string smallLifesPack = "smallLifePack"; 
    const string mediumLifesPack = "mediumLifesPack"; 
    const string largeLifesPack = "largeLifesPack"; 
    const string extraLargeLifesPack = "extralargeLifesPack"; 
    const string emergencyLifesPack = "inGameLifePack";
    const string noads = "noads"; 


    const string ios_smallLifesPack = "com.welbelix.notnot.smallpack";
    const string ios_mediumLifesPack = "com.welbelix.notnot.mediumpack";
    const string ios_largeLifesPack = "com.welbelix.notnot.largepack3"; 
    const string ios_extralargeLifesPack = "com.welbelix.notnot.extralargepack"; 
    const string ios_emergencyLifesPack = "com.welbelix.notnot.emergencypack"; 
    const string ios_noads  = "com.welbelix.notnot.noads";
    
    const string android_smallLifesPack = "small_lifes_pack";
    const string android_mediumLifesPack = "medium_lifes_pack";
    const string android_largeLifesPack = "large_lifes_pack";
    const string android_emergencyLifesPack = "emergency_lifes_pack"; 
    const string android_extralargeLifesPack = "extralarge_lifes_pack"; 
    private int smallLifesPackReward = 10;
    private int emergencyLifesPackReward = 15;
    private int mediumLifesPackReward = 45;
    private int largeLifesPackReward = 200;
    private int xlargeLifesPackReward = 1000;
   

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
		
  

    private IAppleExtensions m_AppleExtensions;
    bool skipAnimation = false;
		private string m_LastTransationID;
    private string m_LastReceipt;
        private bool m_PurchaseInProgress;
    private bool m_IsGooglePlayStoreSelected;
    private CrossPlatformValidator validator;
    

    [SerializeField]
    private StoreButton _restoreButton;
    [SerializeField]
    private Product[] _notnot_products;
    [SerializeField]
    private StoreButton[] _productButtons;
    [SerializeField]
    private RewardPanel _rewardPanel;
    [SerializeField]
    private PanelAlpha _storePanel;
    private ContinuePanel _continuePanel;
    private System.Action initializedCallback;
    private FacebookTracking _fbTracker;
    
    private void Awake()
    {
        if (!LevelData.loaded) {
            LevelData.load();
        }
    if(m_StoreController == null){
      InitializePurchasing();
    }
  
    _fbTracker = GetComponent<FacebookTracking>();

    }

    public void InitializePurchasing( System.Action _intializedCallback = null) 
	{
        // If we have already connected to Purchasing ...
        if (IsInitialized())
		{
			
			// ... we are done here.
			return;
		}
        initializedCallback = _intializedCallback;
	    StandardPurchasingModule facPurModule = StandardPurchasingModule.Instance();

	    m_IsGooglePlayStoreSelected = (
            Application.platform == RuntimePlatform.Android && 
            facPurModule.androidStore == AndroidStore.GooglePlay
	    );

	    ConfigurationBuilder builder = ConfigurationBuilder.Instance(facPurModule);

	    // Add a product to sell / restore by way of its identifier, associating the general identifier
	    // with its store-specific identifiers.
	    builder.AddProduct(smallLifesPack, ProductType.Consumable, new IDs(){
      { ios_smallLifesPack, AppleAppStore.Name },
      { android_smallLifesPack, GooglePlay.Name },
      }); 
	    builder.AddProduct(mediumLifesPack, ProductType.Consumable, new IDs(){
      { ios_mediumLifesPack, AppleAppStore.Name },
      { android_mediumLifesPack, GooglePlay.Name },
      }); 
	    builder.AddProduct(largeLifesPack, ProductType.Consumable, new IDs(){
      { ios_largeLifesPack, AppleAppStore.Name },
      { android_largeLifesPack, GooglePlay.Name },
      }); 
        builder.AddProduct(emergencyLifesPack, ProductType.Consumable, new IDs(){
      { ios_emergencyLifesPack, AppleAppStore.Name },
      { android_emergencyLifesPack, GooglePlay.Name },
      }); 
	    builder.AddProduct(extraLargeLifesPack, ProductType.Consumable, new IDs(){
      { ios_extralargeLifesPack, AppleAppStore.Name },
      { android_extralargeLifesPack, GooglePlay.Name },
      }); 
        
        Debug.Log("Initialize products");
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.

        UnityPurchasing.Initialize(this, builder);
	}
	
		
		public bool IsInitialized()
		{
			// Only say we are initialized if both the Purchasing references are set.
			return m_StoreController != null && m_AppleExtensions != null;
		}

		
    private void BuyProductFromHomeShop(string productId)
		{
			skipAnimation = false;
            GetComponent<FacebookTracking>().LogPurchaseButtonClicked("Home Store", productId);
        BuyProductID(productId);
	    }

    public void BuyProductFromInGame(string productId){
      skipAnimation = true; 
      GetComponent<FacebookTracking>().LogPurchaseButtonClicked("In Game Continue", productId);
      BuyProductID(productId);
    }

    

      public void BuyProductFromDirectHome(string productId){
          skipAnimation = true; 
         GetComponent<FacebookTracking>().LogPurchaseButtonClicked("Home No Ad", productId);
     BuyProductID(productId);
    }
     private void BuyProductID(string productId) 
    {
      if(m_PurchaseInProgress){
        return;
      }
    // If Purchasing has been initialized ...
     try{
      if (IsInitialized()) 
      {
        // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
        Product product = m_StoreController.products.WithID(productId);
       
        // If the look up found a product for this device's store and that product is ready to be sold ... 
        if (product != null && product.availableToPurchase)
        {
          // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
          m_PurchaseInProgress = true; 
          m_StoreController.InitiatePurchase(product);
          if(_fbTracker != null){
          _fbTracker.LogInitiatedPurchase(product);
        }
        }
        // Otherwise ...
        else
        {
          // ... report the product look-up failure situation  
          Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
      }
      // Otherwise ...
      else
      {
        // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retry initialization.
        Debug.Log("BuyProductID FAIL. Not initialized.");
      }
    } catch(System.Exception e){
       Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e); 
       }
    }
			
			
		// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
		// Apple currently requires explicit purchase restoration for IAP.
		public void RestorePurchases(string caller)
		{
			// If Purchasing has not yet been set up ...
			if (!IsInitialized())
			{
				// ... stop restoring.
				return;
			}

			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				// ... begin restoring purchases
				m_AppleExtensions.RestoreTransactions((result) => {
          _notnot_products = m_StoreController.products.all;
				});
			}
		}
		

		
		//  
		// --- IStoreListener
		//

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
    {
      // Purchasing has succeeded initializing. Collect our Purchasing references.
      
      // Overall Purchasing system, configured with products for this application.
      m_StoreController = controller;
      // Store specific subsystem, for accessing device-specific store features.
      m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
      _notnot_products = controller.products.all;
      Debug.Log("got products");
      if(_storePanel != null){
          _storePanel.GetComponent<StorePanel>().setUp(true);
      }
      updateButtons();
      if(initializedCallback != null){
          initializedCallback();
        }
    }

    private void updateButtons(){
       
              if(_notnot_products != null){
              for(int i = 0; i < _notnot_products.Length; i++){
                Debug.Log(_notnot_products[i].definition.id);
                  if(_productButtons != null){
                    for(int j = 0; j < _productButtons.Length;j++){
                      if(_notnot_products[i].definition.id == _productButtons[j].productId){
                        _productButtons[j].setBuyAction(BuyProductFromHomeShop);
                        _productButtons[j].setup(_notnot_products[i].metadata.localizedPriceString,_notnot_products[i].metadata.localizedTitle,_notnot_products[i].metadata.localizedDescription);
                        break;
                      }
                    }
                  }
              }
            
          }
                if(_restoreButton != null){
                  _restoreButton.setBuyAction(RestorePurchases);
               }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
      // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
      Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
      switch (error)
      {
		case InitializationFailureReason.AppNotKnown:
		  Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
		  break;
		case InitializationFailureReason.PurchasingUnavailable:
		  // Ask the user if billing is disabled in device settings.
		  Debug.Log("Billing disabled!");
		  break;
		case InitializationFailureReason.NoProductsAvailable:
		  // Developer configuration error; check product metadata.
		  Debug.Log("No products available for purchase!");
		  break;
      }
      if(_storePanel != null){
      _storePanel.GetComponent<StorePanel>().setUp(false);
      }
    }

    public void setStorePanel(PanelAlpha storePanel){
      _storePanel = storePanel;
       _productButtons = _storePanel.GetComponent<StorePanel>().getStoreButtons();
        _restoreButton = _storePanel.GetComponent<StorePanel>().getRestoreButton();
             updateButtons();
    }

    public void setRewardPanel(RewardPanel rewardPanel){
      _rewardPanel = rewardPanel; 
    }

    public void setContinuePanel(ContinuePanel continuePanel){
      _continuePanel = continuePanel;
    }

    public string getProductPrice(string _productId){
      string result = null;
      if(IsInitialized()){
        
        for(int i = 0; i  < _notnot_products.Length; i++){
          if(_productId == _notnot_products[i].definition.id){
            result = _notnot_products[i].metadata.localizedPriceString;
            break;
          }
        }
      }
      return result;
    }
     public string getProductTitle(string _productId){
      string result = null;
      if(IsInitialized()){
        
        for(int i = 0; i  < _notnot_products.Length; i++){
          if(_productId == _notnot_products[i].definition.id){
            result = _notnot_products[i].metadata.localizedTitle;
            break;
          }
        }
      }
      return result;
    }

    public string getProductDescription(string _productId){
      string result = "not_connected";
      if(IsInitialized()){
        
        for(int i = 0; i  < _notnot_products.Length; i++){
          if(_productId == _notnot_products[i].definition.id){
            result = _notnot_products[i].metadata.localizedDescription;
            break;
          }
        }
      }
      return result;
    }



    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			m_LastTransationID = args.purchasedProduct.transactionID;
			m_LastReceipt = args.purchasedProduct.receipt;
            m_PurchaseInProgress = false; 
            Debug.Log("process puchase" + args.purchasedProduct.definition.id);        
            if(m_IsGooglePlayStoreSelected || 
                Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.tvOS) { 
                // Prepare the validator with the secrets we prepared in the Editor
                // obfuscation window.
                
                
                    validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
                     
            Debug.Log("Before try to purchase");
                try { 
                    Debug.Log("Try to validate");
                    // On Google Play, result has a single product ID.
                    // On Apple stores, receipts contain multiple products.
                    IPurchaseReceipt[] result = validator.Validate(m_LastReceipt);
                    // For informational purposes, we list the receipt(s)
                    Debug.Log("Receipt is valid. Contents:"); 
                    if(result != null){
                    foreach (IPurchaseReceipt productReceipt in result) {
                        if(productReceipt != null){
                        Debug.Log(productReceipt.productID);
                        Debug.Log(productReceipt.purchaseDate);
                        Debug.Log(productReceipt.transactionID);
                        } else {
                            Debug.Log("receipt is null");
                        }
                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google) {
                            Debug.Log(google.purchaseState);
                        }

                        AppleInAppPurchaseReceipt  apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple) {
                            Debug.Log(apple.originalTransactionIdentifier);
                            Debug.Log(apple.subscriptionExpirationDate);
                            Debug.Log(apple.cancellationDate);
                            Debug.Log(apple.quantity);
                        }
                        }
                    }
                } catch (IAPSecurityException) {
                    Debug.Log("Invalid receipt, not unlocking content");
                    if(_fbTracker != null){
                     _fbTracker.LogPurchaseCanceled(args.purchasedProduct, "Invalid receipt");
                    }
                    return PurchaseProcessingResult.Complete;
                }
            }

            
            
            int lifes = -1;
            switch(args.purchasedProduct.definition.id){
              case smallLifesPack:
                lifes = smallLifesPackReward;
                break;
              case mediumLifesPack:
                lifes = mediumLifesPackReward;
                break;
              case largeLifesPack: 
                lifes = largeLifesPackReward; 
                break;
              case extraLargeLifesPack: 
                lifes = xlargeLifesPackReward; 
                break;
                case emergencyLifesPack: 
                lifes = emergencyLifesPackReward; 
                break;
              default:
                lifes = -1; 
                break;
            }
            
            if(lifes != -1){
              
              int oldLives = LevelData.getLives();
              int newLives = oldLives + lifes; 
              LevelData.setLives(newLives); 
              LevelData.setNoAds(true);
              GetComponent<AdInitializer>().removeAds();
              if(skipAnimation){
                if(_continuePanel != null){
                  _continuePanel.continueGame(lifes);
                }
              } else {
                if(_rewardPanel != null){
                _rewardPanel.SetRewardQuantity(lifes, 0.5f, "reward.buy");
              }
              if(_storePanel != null){
                _storePanel.hideNow();
              }
              }
              GetComponent<SessionTracking>().showNextDay();
              if(_fbTracker != null){
              _fbTracker.LogPurchase(args.purchasedProduct);
            }
              
            }
            _notnot_products = m_StoreController.products.all; 
			return PurchaseProcessingResult.Complete;
            
            
		}
		
		
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
            m_PurchaseInProgress = false;
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
            if(_fbTracker != null){
            _fbTracker.LogPurchaseCanceled(product, failureReason.ToString());
            }
            
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
  }
