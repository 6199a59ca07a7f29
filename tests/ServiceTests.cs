// The services: ads, store, share, debug helpers, a sequence from a written rule,
// and a room rule's sentence read through i18n.
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
	// an endless run from its first room: through it, through the next by autoplay, then the time of the third runs out
	static readonly string[] passTwoRoomsAndDie = { "LevelManager.deactivateTutorialPanel", "up", "wait 0.7", "LevelManager.autoPlay", "wait 0.7", "wait 3" };

	// a new player (or the saved one) from the start to a game over in endless with the continue panel up, in that ad group
	static string endlessGameOver(int _playerGroup, string _dataPath = null)
	{
		string start = Play.ToMenu(_dataPath) + Play.Do("MainCamera.startEndlessLevel", "wait 2");
		Make.Set(Play.Find<LevelManager>(), "playerGroup", _playerGroup);
		return start + Play.Do(passTwoRoomsAndDie);
	}

	static string restartAndDie()
	{
		return Play.Do(new[] { "LevelManager.restartGame", "wait 1" }.Concat(passTwoRoomsAndDie).ToArray());
	}

	// from now on the store takes the money: the tests' own store controller in the Purchaser's, handing each
	// purchase to its ProcessPurchase as a store does
	static void pay()
	{
		FieldInfo store = typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static);
		store.SetValue(null, new PayingStore(Play.Find<Purchaser>(), ((IStoreController)store.GetValue(null)).products));
	}

	class PayingStore : IStoreController
	{
		readonly IStoreListener m_listener;

		public PayingStore(IStoreListener _listener, ProductCollection _products)
		{
			m_listener = _listener;
			products = _products;
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(Product _product)
		{
			m_listener.ProcessPurchase(new PurchaseEventArgs(_product));
		}
	}

	// the banner from the start and an interstitial when the continue after a game over is declined; a no-ads player gets neither
	[Fact]
	public void AdsShowUntilThePlayerHasNoAds()
	{
		string run = endlessGameOver(0);
		Assert.Contains("[ads] banner shown at Top", run);
		Assert.Contains("ContinuePanel", Play.Screen());
		string declined = Play.Do("LevelManager.deactivateContinuePanel 0", "wait 1");
		Assert.Contains("[ads] interstitial shown", declined);
		Assert.Contains("[analytics] Interstitial Seen {Type=endless, World=0, Level=0, Room=1, Where=Game Over}", declined);

		LevelData.setNoAds(true);
		run = endlessGameOver(0, Play.DataPath) + Play.Do("LevelManager.deactivateContinuePanel 0", "wait 0.2");
		Assert.Contains("ContinuePanel", run);
		Assert.DoesNotContain("[ads]", run);
		Assert.DoesNotContain("LoadingBeforeAd", run);
	}

	// LevelManager.DelayedShow: the middle group (334 to 666) gets no interstitial for the first declined continue,
	// and none until ten seconds after it
	[Fact]
	public void TheMiddleGroupGetsInterstitialsTenSecondsApart()
	{
		endlessGameOver(500);
		float first = Time.time;
		Assert.DoesNotContain("[ads] interstitial", Play.Do("LevelManager.deactivateContinuePanel 0", "wait 1"));
		restartAndDie();
		Assert.True(Time.time - first < 10);
		Assert.DoesNotContain("[ads] interstitial", Play.Do("LevelManager.deactivateContinuePanel 0", "wait 1"));
		restartAndDie();
		Assert.True(Time.time - first > 10);
		Assert.Contains("[ads] interstitial shown", Play.Do("LevelManager.deactivateContinuePanel 0", "wait 1"));
	}

	// the shop's buttons carry their packs' prices and show once the store is reached (offline it says so);
	// a purchase is declined with no lives added, and paid (in tests only) it adds the pack's lives and removes the ads
	[Fact]
	public void TheShopSellsLifePacksOnlyWhenPaid()
	{
		Play.ToMenu();
		Play.Do("MainCamera.showShopPanel");
		StorePanel shop = Play.Find<StorePanel>();
		bool? online = null;
		Play.Find<InternetChecker>().chekInternetStatus(_connected => online = _connected);
		for (int i = 0; i < 200 && (online == null || shop.message.text == i18n.t("store.loading")); i++)
		{
			Thread.Sleep(50);
			Play.Do("wait 0.1");
		}
		Assert.Equal(online == true, shop.products.activeSelf);
		Assert.Equal(online == true ? string.Empty : i18n.t("store.noconnection"), shop.message.text);
		Assert.All(shop.getStoreButtons(), _button => Assert.Equal("$0.99 " + _button.productId,
			Make.Get<Text>(_button, "_prizeText").text + " " + Make.Get<Text>(_button, "_titleText").text));

		string declined = Play.Do("SmallLifePack.buy", "wait 1");
		Assert.Contains("[store] purchase of smallLifePack declined", declined);
		Assert.Equal((0, false), (LevelData.getLives(), LevelData.hasNoAds()));

		pay();
		string paid = Play.Do("MediumLifesPack.buy", "wait 3");
		Assert.Contains("[ads] banner hidden", paid);
		Assert.Equal((45, true), (LevelData.getLives(), LevelData.hasNoAds()));
		Assert.False(shop.gameObject.activeSelf);
		Assert.Contains("RewardQuantity: +45", Play.Screen());
		Assert.Contains("LifeText: 45", Play.Screen());
	}

	// the continue panel sells the emergency pack at its price; paid, its 15 lives come in and one of them
	// continues the run
	[Fact]
	public void TheContinuePanelSellsTheEmergencyPack()
	{
		endlessGameOver(0);
		Assert.Contains("BuyPrice: $0.99", Play.Screen());
		pay();
		Play.Do("ContinuePanel.buy", "wait 1");
		Assert.Equal((14, true), (LevelData.getLives(), LevelData.hasNoAds()));
		Assert.DoesNotContain("ContinuePanel", Play.Screen());
		LevelManager manager = Play.Find<LevelManager>();
		for (int i = 0; i < 50 && manager.isGameOver; i++)
			Play.Do("wait 0.2");
		Assert.False(manager.isGameOver);
		Assert.Contains("LifeText: 14", Play.Screen());
	}

	// at an endless game over the share button writes a screenshot into the data folder and shares it with the
	// link two seconds later; the link share shares the links alone
	[Fact]
	public void ShareSendsAScreenshotOrTheLink()
	{
		Play.ToMenu();
		Play.Do("MainCamera.startEndlessLevel", "wait 2", "LevelManager.deactivateTutorialPanel", "up", "wait 0.7", "wait 3");
		Assert.Contains("InGameShareButton", Play.Screen());
		string file = Play.DataPath + "/screenshot.png", link = "http://www.share-link.example";
		Assert.DoesNotContain("[share]", Play.Do("InGameShareButton.shareOnOtherImage InGameShareButton", "wait 0.1"));
		Assert.Contains("[share] subject: , link: " + link + ", file: " + file + ", text: \n" + link, Play.Do("wait 2"));
		Assert.Contains("[share] subject: , link: " + link + ", text: \n" + link + "\n" + link, Play.Do("InGameShareButton.shareOnOtherLink InGameShareButton"));
	}

	// Ctrl-click on a level turns it open -> silver -> gold -> locked -> open (WorldMenu.debugRotateState);
	// the silver one unlocks the next level and world 1 as a finished level would
	[Fact]
	public void CtrlClickTurnsALevelThroughItsStates()
	{
		Play.ToMenu();
		Play.Do("MainCamera.gotoWorldSelection", "wait 1");
		string states = string.Empty;
		for (int i = 0; i < 4; i++)
		{
			Play.Do("ctrl EasyCube#0.onUnlockClick", "wait 1");
			states += LevelData.getUnlockedWorld()[0][0];
		}
		Assert.Equal("2301", states);
		Assert.Equal((1, 1), (LevelData.getUnlockedWorld()[0][1], LevelData.getUnlockedWorld()[1][0]));
	}

	// autoplay takes the good door of every timed room, so it finishes a level gold
	[Fact]
	public void AutoplayFinishesALevelThroughTheGoodDoors()
	{
		Play.ToMenu();
		Play.Do("MainCamera.gotoWorldSelection", "wait 1", "EasyCube#0.onUnlockClick", "wait 4", "LevelManager.deactivateTutorialPanel", "up", "wait 0.7");
		for (int room = 0; room < 10; room++)
			Play.Do("LevelManager.autoPlay", "wait 0.7");
		Play.Do("wait 5");
		Assert.Equal(3, LevelData.getUnlockedWorld()[0][0]);
	}

	// unlocAllkWorld N opens the first level of world N and of every world after it, unlockWorld the world in view
	[Fact]
	public void DebugCommandsUnlockWorlds()
	{
		Play.ToMenu();
		Play.Do("MainCamera.gotoWorldSelection", "wait 1", "MainCamera.unlocAllkWorld 3", "left", "wait 1", "MainCamera.unlockWorld", "wait 1");
		Assert.Equal("1101111111", string.Concat(LevelData.getUnlockedWorld().Select(_levels => _levels[0])));
		Assert.Contains("world 1: levels 1 0 0", Play.Screen());
	}

	// a sequence written as a rule gives its rooms, whose rules compute the good doors (white doors: "red or nothing"
	// has no good door, only staying)
	[Fact]
	public void ASequenceFromAWrittenRuleGivesItsRooms()
	{
		ISequenceGenerator generator = new SequenceFromExpRule("not up, red or nothing");
		Sequence rooms = generator.getSequence();
		Assert.Equal(2, generator.getLength());
		RoomDescription notUp = rooms.getRoomAt(0), redOrNothing = rooms.getRoomAt(1);
		Assert.Equal((false, true, true, true), (notUp.isGood(Token.up), notUp.isGood(Token.right), notUp.isGood(Token.down), notUp.isGood(Token.left)));
		Assert.True(redOrNothing.isImpossible());
		Assert.True(redOrNothing.isGood(Token.nothing));
	}

	// a room's sentence is built from its words in the language set; a key a pack lacks shows TranslationPack's marker
	[Fact]
	public void RoomSentencesReadInTheLanguageSet()
	{
		RoomDescription notUp = new RoomDescription(Token.not, Token.up), redOrNothing = new RoomDescription(Token.red, Token.or, Token.nothing);
		try
		{
			i18n.setLang("EN");
			Assert.Equal("not\nup", notUp.getSentence());
			i18n.setLang("FR");
			Assert.Equal("pas\nhaut", notUp.getSentence());
			Assert.Equal("<color=#EF3333>rouge</color>\nou\nrien", redOrNothing.getSentence());
			Assert.Equal("MT:no.such.key", i18n.t("no.such.key"));
		}
		finally
		{
			i18n.setLang("EN");
		}
	}
}
