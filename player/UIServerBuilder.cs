/*
 * Builds under a canvas the UI object tree that a scene file would hold: one root carrying
 * UIServer and the shared reward, gift and setting scripts, an inactive Prefabs holder for row
 * templates, popups that show themselves, and one inactive page per P call. Objects come from
 * Scenes.Make through Obj, which then fills each script's serialized fields by reflection, so
 * scripts find empty strings, arrays and lists rather than null. The small helpers below (Get,
 * Txt, Btn, Localized, Ad, Many, Seq, Arts) are combined into every page. Build checks the active
 * scene's name to pick some close handlers. It ends by handing UIServer the win and lose popups
 * and the page list, in the order the pages were made. ClickCall passes a pointer click on to a
 * method named by a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// UIServer with every page and popup the code shows by name (title, Menu and Game scenes), and the
/// helpers the scene builders use for UI objects. Art is blank placeholders named after its path.
/// </summary>
public static class UIServerBuilder
{
	/// <summary>A child with components; the fields a scene file serializes start as Unity leaves them
	/// (strings and arrays empty, [Serializable] objects made, show/hide clip names set).</summary>
	public static GameObject Obj(Transform parent, string name, params Type[] components)
	{
		GameObject go = Scenes.Make(name, parent, components);
		// Every MonoBehaviour on the new object is filled, whichever of the given types it came
		// from, starting at depth 0.
		foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>()) Serialized(c, 0);
		return go;
	}

	/// <summary>
	/// Walks the class chain from the runtime type upward and stops at MonoBehaviour or object, so
	/// only the script's own fields and those of its script base classes are touched. DeclaredOnly
	/// visits each field once, at the level that declares it.
	/// </summary>
	static void Serialized(object o, int depth)
	{
		for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				Type ft = f.FieldType;
				// A field is skipped when it is NonSerialized, when it is non-public without
				// SerializeField, or when it already holds a value. So initializers and values set
				// earlier survive. Value-type fields never read back as null, so ints, floats and
				// structs keep their defaults.
				if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null) continue;
				// A string field named hide or show gets its own name, which matches the clip
				// names an Animation is given (see "show" on RewardMulti). Every other string
				// becomes "".
				if (ft == typeof(string)) f.SetValue(o, f.Name == "hide" || f.Name == "show" ? f.Name : "");
				else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
				else if (depth < 7 && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(ft)) {
					// Nested [Serializable] classes that are not Unity objects are made with a
					// parameterless constructor when one exists, public or not; otherwise they are
					// made without running any constructor. The depth limit bounds the recursion:
					// a class holding a field of its own type gets seven nested instances, and the
					// field inside the seventh stays null.
					object v = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
						? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
					f.SetValue(o, v);
					// Recurses so that the nested object's own strings, arrays and classes are
					// filled by the same rules.
					Serialized(v, depth + 1);
				}
			}
	}

	/// <summary>
	/// Returns the same object, so calls chain, e.g. Off(Obj(...)).transform.
	/// </summary>
	public static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	/// <summary>
	/// T is added first, then the extra types; the T component of the new child is returned.
	/// </summary>
	public static T Get<T>(Transform parent, string name, params Type[] more) where T : Component => Obj(parent, name, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
	public static Text Txt(Transform parent, string name, string text = "", params Type[] more) { Text t = Get<Text>(parent, name, more); t.text = text; return t; }
	public static Sprite Art(string path) => Resources.Load<Sprite>(path);
	/// <summary>
	/// Each name is joined to the path, e.g. Arts("Mode", {"Step","Timer"}) loads "Mode/Step" then
	/// "Mode/Timer". The order of names is the order of the array.
	/// </summary>
	public static Sprite[] Arts(string path, IEnumerable<object> names) => names.Select(n => Art(path + "/" + n)).ToArray();
	/// <summary>
	/// Names go through ToString, so boxed ints become "0", "1" and so on. The result keeps the
	/// input order.
	/// </summary>
	public static GameObject[] Many(Transform parent, IEnumerable<object> names, Func<Transform, string, GameObject> make) => names.Select(n => make(parent, n.ToString())).ToArray();
	/// <summary>
	/// Boxes 0..n-1, so counts can go through the same object-based helpers as string lists; Seq(3)
	/// yields 0, 1, 2.
	/// </summary>
	public static IEnumerable<object> Seq(int n) => Enumerable.Range(0, n).Cast<object>();

	/// <summary>A button (Image, Button, a "Text" label as first child) calling click.</summary>
	public static GameObject Btn(Transform parent, string name, UnityAction click, params Type[] more)
	{
		// Image and Button come first, then the extra scripts, e.g. an ad or purchase script that
		// handles the click itself.
		GameObject go = Obj(parent, name, new[] { typeof(Image), typeof(Button) }.Concat(more).ToArray());
		// The label is the child named "Text", which Localized finds by that name.
		Txt(go.transform, "Text");
		// A null click adds no listener; Ad and Iap rely on this and leave the click to the
		// attached script.
		if (click != null) go.GetComponent<Button>().onClick.AddListener(click);
		return go;
	}

	/// <summary>The button's label shows the localisation table's text under key (a LocalizedText).</summary>
	public static GameObject Localized(GameObject button, string key)
	{
		// The key goes on a LocalizedText added to the label, not on the button itself.
		button.transform.Find("Text").gameObject.AddComponent<LocalizedText>().key = key;
		return button;
	}

	/// <summary>A rewarded-video button: its script (a UnityAdsButton) shows the ad on click and takes the outcome.</summary>
	public static GameObject Ad(Transform parent, string name, Type script) => Btn(parent, name, null, script);

	public static UIServer Build(Transform canvas)
	{
		// Outside Game, the booster popups and the senior popup close with the plain hide
		// handlers; inside Game, they use game-specific handlers.
		bool game = SceneManager.GetActiveScene().name == "Game";
		// These root scripts are shared: later pages reach them through r.GetComponent rather than
		// having their own copies.
		Transform r = Obj(canvas, "UIServer", typeof(UIServer), typeof(RewardUI), typeof(RewardHard),
			typeof(DailyGift), typeof(SupportDailyPack), typeof(AssistantSetting)).transform;
		UIServer ui = r.GetComponent<UIServer>();
		SupportDailyPack daily = r.GetComponent<SupportDailyPack>();
		// The holder is inactive, so the templates under it (RankEntry, FriendEntry) stay hidden
		// while still existing to be copied.
		Transform prefabs = Off(Obj(r, "Prefabs")).transform;
		List<UIServer.Page> pages = new List<UIServer.Page>();
		// Each call adds a page whose only panel has the page's own name, and makes an inactive
		// child of the root with CPanel, Image and Animation after the given scripts. The pages
		// list keeps call order.
		Transform P(string name, params Type[] types)
		{
			pages.Add(new UIServer.Page { name = name, panels = new[] { name } });
			return Off(Obj(r, name, types.Concat(new[] { typeof(CPanel), typeof(Image), typeof(Animation) }).ToArray())).transform;
		}
		GameObject Close(Transform p, UnityAction a) => Btn(p, "Close", a);
		// Makes a button named after the product id, e.g. Iap(junior, 11) gives "IAP_11". No
		// listener is added; IAPPurchaseButton handles the click.
		GameObject Iap(Transform p, int id) => Btn(p, "IAP_" + id, null, typeof(IAPPurchaseButton));
		// Bound once to this UIServer and reused by many Close buttons.
		UnityAction hideCurrent = ui.HideCurrent, hideAll = ui.HideAll;

		// Popups that show themselves, first so that their "OK" is found before a page's.
		Transform notify = Off(Obj(r, "Notify", typeof(NotifyUI), typeof(Image), typeof(Animation))).transform;
		// The component is stored on UIServer and kept locally for the OK button's lambda.
		NotifyUI notifyUI = ui.notifyPopup = notify.GetComponent<NotifyUI>();
		notifyUI.tittleObject = Txt(notify, "Title").gameObject; notifyUI.textObject = Txt(notify, "Text").gameObject;
		notifyUI.icons = Obj(notify, "Icons");
		// The icon row holds two images, named target and mode.
		Obj(notifyUI.icons.transform, "target", typeof(Image)); Obj(notifyUI.icons.transform, "mode", typeof(Image));
		Btn(notify, "OK", () => notifyUI.SetActive(false));
		Transform achievePopup = Off(Obj(r, "AchievePopup", typeof(NotifyAchievement), typeof(Animation))).transform;
		NotifyAchievement toast = achievePopup.GetComponent<NotifyAchievement>();
		toast.tittle = Txt(achievePopup, "Title"); toast.description = Txt(achievePopup, "Description"); toast.numberTextObject = Txt(achievePopup, "Number").gameObject;
		ui.achievePopup = achievePopup.gameObject;
		// Shuffle is built active so that its text can be added, then switched off below.
		ui.shufflePanel = Get<ShufflePanel>(r, "Shuffle", typeof(Animation));
		Txt(ui.shufflePanel.transform, "Text", "No more moves: shuffle");
		Off(ui.shufflePanel.gameObject);
		Transform purchase = Off(Obj(r, "PurchasePopup", typeof(ShowPurchase), typeof(Animation))).transform;
		// The same ShowPurchase is given to RewardUI and kept as bought, so each shop page's
		// UIControl points at it through Shop.
		ShowPurchase bought = r.GetComponent<RewardUI>().showPurchase = purchase.GetComponent<ShowPurchase>();
		bought.item = Obj(purchase, "Item", typeof(Image));
		Txt(bought.item.transform, "Text");
		Btn(purchase, "OK", bought.OnClick_OK);
		Transform multi = Off(Obj(r, "RewardMulti", typeof(RewardC), typeof(Animation))).transform;
		RewardC multiUI = r.GetComponent<RewardUI>().object_reward = multi.GetComponent<RewardC>();
		// Three slots, Booster0 to Booster2, each holding a booster image and a Number text.
		multiUI.boosterObjects = Many(multi, Seq(3), (p, n) => { GameObject b = Obj(p, "Booster" + n); Obj(b.transform, "booster", typeof(Image)); Txt(b.transform, "Number"); return b; });
		multiUI.unlimitLives = Off(Txt(multi, "Unlimited", "Unlimited lives").gameObject);
		// Its show clip has a length: the booster icons come in while it plays.
		multi.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "show");
		Btn(multi, "OK", () => multiUI.SetActive(false));
		Transform rewardD = Off(Obj(r, "RewardHardPopup", typeof(RewardD), typeof(Animation))).transform;
		r.GetComponent<RewardHard>().object_rewardD = rewardD.GetComponent<RewardD>();
		Btn(rewardD, "OK", () => rewardD.GetComponent<RewardD>().SetActive(false));

		// Pages that sell hold their own UIControl (it fills the shop texts once the page is up).
		UIControl Shop(Transform p) { UIControl c = p.GetComponent<UIControl>(); c.showPurchase = bought; return c; }
		// Each Buy button captures its own item object and passes it to that page's UIControl. For
		// example, MagicBookPopup gets an item named "MagicBook".
		void Buy(Transform p, string id) { UIControl c = Shop(p); GameObject item = Obj(p, id, typeof(Image)); Btn(p, "Buy", () => c.OnClick_BuyItem(item)); }

		// Overlays (ShowUniquePage, shop) first, so a plain "Close" finds the popup on top.
		foreach (string[] m in new[] { new[] { "MagicBookPopup", "MagicBook" }, new[] { "MagicComboPopup", "MagicCombo" }, new[] { "MagicBatPopup", "MagicBat" },
			new[] { "MagicFreeMovePopup", "FreeMove" }, new[] { "MagicWizardPopup", "MagicWizard" }, new[] { "MagicWandPopup", "MagicWand" },
			new[] { "MagicBroomPopup", "MagicBroom" }, new[] { "HourglassPopup", "Hourglass" }, new[] { "ExtraMovePopup", "ExtraMove" } }) {
			// Each booster popup is a page whose UIControl sells the second name in its pair.
			Transform p = P(m[0], typeof(UIControl));
			Buy(p, m[1]);
			bool extra = m[1] == "Hourglass" || m[1] == "ExtraMove";
			// Outside Game, the popup closes with hideCurrent. In Game, Hourglass and ExtraMove
			// use Close_OnClickBuyExtra and the rest cancel the booster. The lambda reads
			// GamePlayUI.main at click time, not at build time. The cast gives the conditional one
			// delegate type.
			Close(p, !game ? hideCurrent : extra ? (UnityAction)ui.Close_OnClickBuyExtra : () => GamePlayUI.main.CancelBooster());
		}

		Transform lives = P("MoreLives", typeof(LivesUI), typeof(UIControl));
		LivesUI livesUI = lives.GetComponent<LivesUI>();
		livesUI.lifeText = Txt(lives, "Count"); livesUI.timeText = Txt(lives, "Time"); livesUI.hideText = Txt(lives, "Next");
		// No listener: LivesUnityAdsButton handles the watch.
		Ad(lives, "WatchLive", typeof(LivesUnityAdsButton));
		Buy(lives, "Lives");
		Close(lives, hideCurrent);

		Transform shopPage = P("ShopPanel", typeof(ShopPanelUtil), typeof(UIControl));
		UIControl shop = Shop(shopPage);
		ShopPanelUtil shopUtil = shopPage.GetComponent<ShopPanelUtil>();
		shopUtil.coinTog = Obj(shopPage, "Coins", typeof(Toggle));
		shopUtil.boosterTog = Obj(shopPage, "Boosters", typeof(Toggle));
		shopUtil.removeadsTog = Obj(shopPage, "NoAds", typeof(Toggle));
		// The restore button is kept on ShopPanelUtil as well as being wired to it.
		shopUtil.restorePurchase = Btn(shopPage, "Restore", shopUtil.OnClickRestorePurchase);
		Btn(shopPage, "More", shopUtil.OnClick_More);
		Close(shopPage, shopUtil.Close_Shop);
		shop.coinPanel = Obj(shopPage, "CoinPane");
		// Six coin packs, Coin_0 to Coin_5, each with price, sale, bonus image and bonus text,
		// plus a purchase button.
		shop.coinObjects = Many(shop.coinPanel.transform, Seq(6), (p, n) => {
			Transform pack = Obj(p, "Coin_" + n).transform;
			Txt(pack, "Text"); Txt(pack, "Text_SaleOff"); Obj(pack, "Bonus", typeof(Image)); Txt(pack, "BonusText");
			// The index picks from the table, e.g. Coin_1 gets IAP_4 and Coin_2 gets IAP_0; Coin_0
			// and Coin_3 both get IAP_2.
			Iap(pack, new[] { 2, 4, 0, 2, 3, 4 }[int.Parse(n)]); // the product whose price UIControl shows for pack n
			return pack.gameObject;
		});
		shop.boosterPanel = Obj(shopPage, "BoosterPane", typeof(BoosterPane), typeof(ScrollRect));
		// The pane's ScrollRect sits on the same object.
		shop.boosterPanel.GetComponent<BoosterPane>().scrollRect = shop.boosterPanel.GetComponent<ScrollRect>();
		// Nine booster items named by id. Each Shop_Btn passes its own item to the shop's
		// OnClick_BuyItem.
		shop.shopObjects1 = Many(shop.boosterPanel.transform, new object[] { "MagicBook", "FreeMove", "MagicWand", "MagicWizard", "MagicCombo", "MagicBat", "Hourglass", "MagicBroom", "ExtraMove" }, (p, id) => {
			GameObject item = Obj(p, id, typeof(Image));
			Txt(item.transform, "Text"); Btn(item.transform, "Shop_Btn", () => shop.OnClick_BuyItem(item)); Txt(item.transform, "Bonus");
			return item;
		});
		shop.saleLabel = Txt(shopPage, "Sale").gameObject;
		Transform noAds = Obj(shopPage, "RemoveAdsPane", typeof(RmAdsNode), typeof(RemoveAdsConfigUI)).transform;
		noAds.GetComponent<RmAdsNode>().coin_text = Txt(noAds, "Coin");
		// Both remove-ads buttons have no listener; RemoveAdsPurchaseButton handles the click.
		Btn(noAds, "RemoveAds_9", null, typeof(RemoveAdsPurchaseButton)); Btn(noAds, "RemoveAds_10", null, typeof(RemoveAdsPurchaseButton));
		Transform packs = Obj(shopPage, "Packs", typeof(ComboSaleOff)).transform;
		// Btn returns the button, Txt adds a Price label under it, and that label's object is what
		// ComboSaleOff keeps. Clicking opens the matching IAP popup.
		packs.GetComponent<ComboSaleOff>().senior_object = Txt(Btn(packs, "Senior", ui.ShowIAPSeniorPopup, typeof(SeniorBtn)).transform, "Price").gameObject;
		packs.GetComponent<ComboSaleOff>().master_object = Txt(Btn(packs, "Master", ui.ShowIAPMasterPopup, typeof(MasterBtn)).transform, "Price").gameObject;

		Transform rewardLucky = P("RewardLucky", typeof(SetRewardUI));
		rewardLucky.GetComponent<SetRewardUI>().textCoin = Txt(rewardLucky, "Coin");
		Btn(rewardLucky, "Get", ui.Close_RewardLucky);

		Transform fb = P("FBPopup", typeof(UIFB));
		Btn(fb, "OK", ui.OKFBPopup); Btn(fb, "DontShow", fb.GetComponent<UIFB>().OnClick_DontShow); Close(fb, fb.GetComponent<UIFB>().OnClick_Close);

		Transform junior = P("IAPSpecialPopup", typeof(IAPSPecialOnePopup));
		IAPSPecialOnePopup juniorUI = junior.GetComponent<IAPSPecialOnePopup>();
		juniorUI.junior_object = Txt(junior, "Price").gameObject; juniorUI.timeObject = Txt(junior, "Time").gameObject;
		Iap(junior, 11); Btn(junior, "OK", juniorUI.OK_Click); Close(junior, juniorUI.Cancel_Click);
		Transform senior = P("IAPSeniorPopup");
		// In Game, the close button uses HideIAPSeniorPopup; elsewhere it uses hideAll.
		Txt(senior, "Price"); Iap(senior, 6); Close(senior, game ? (UnityAction)ui.HideIAPSeniorPopup : hideAll);
		Transform master = P("IAPMasterPopup", typeof(IAPMasterPopup));
		IAPMasterPopup masterUI = master.GetComponent<IAPMasterPopup>();
		masterUI.master_object = Txt(master, "Price").gameObject; masterUI.timeObject = Txt(master, "Time").gameObject;
		Iap(master, 7); Btn(master, "OK", masterUI.OK_Buy); Close(master, masterUI.Cancel_Click);
		Transform hard = P("IAPHardPopup", typeof(IAPHardPopup), typeof(UIControl));
		// Called only to hand the page's UIControl the shared ShowPurchase; the return value is
		// not needed.
		Shop(hard);
		hard.GetComponent<IAPHardPopup>().timeObject = Txt(hard, "Time").gameObject;
		Btn(hard, "OK", hard.GetComponent<IAPHardPopup>().OK_Click); Close(hard, hard.GetComponent<IAPHardPopup>().Cancel_Click);

		// A level's reward: Get grants it and shows it in RewardNormal, a sibling whose 2 s wait outlives the popup.
		Transform rewardShow = Off(Obj(r, "RewardPopup", typeof(ShowReward), typeof(Image), typeof(Animation))).transform;
		ShowReward reward = rewardShow.GetComponent<ShowReward>();
		reward.image = rewardShow.GetComponent<Image>();
		// Thirteen sprites, Sprite/0 to Sprite/12. RewardNormal gets the same array on the next
		// lines.
		reward.sprites = Arts("Sprite", Seq(13));
		reward.numberTextObject = Txt(rewardShow, "Number").gameObject;
		Transform normal = Off(Obj(r, "RewardNormal", typeof(ShowRewardNormal), typeof(Image), typeof(Animation))).transform;
		reward.showReward = normal.GetComponent<ShowRewardNormal>();
		reward.showReward.image = normal.GetComponent<Image>(); reward.showReward.sprites = reward.sprites;
		reward.showReward.numberTextObject = Txt(normal, "Number").gameObject;
		// Each rewarded-ad button is given the RewardPopup's ShowReward so that it can show what
		// was won.
		Ad(rewardShow, "WatchSpecial", typeof(RewardSpecialAdsButton)).GetComponent<RewardSpecialAdsButton>().showreward = reward;
		Btn(rewardShow, "Get", reward.SetActiveALittleBit);

		Transform videoMove = P("VideoPopupMove");
		Ad(videoMove, "WatchMove", typeof(RewardMoveAdsButton)).GetComponent<RewardMoveAdsButton>().showReward = reward;
		Close(videoMove, ui.Close_OnClickCancelVideo);
		Transform videoTime = P("VideoPopupTime");
		Ad(videoTime, "WatchTime", typeof(RewardTimeAdsButton)).GetComponent<RewardTimeAdsButton>().showReward = reward;
		Close(videoTime, ui.Close_OnClickCancelVideo);
		Transform videoBooster = P("VideoPopupBooster");
		Ad(videoBooster, "WatchBooster", typeof(BoostersUnityAdsButton)).GetComponent<BoostersUnityAdsButton>().showReward = reward;
		Close(videoBooster, hideAll);
		// A page holding only a "Loading..." text, with no buttons.
		Txt(P("LoadingIAP"), "Text", "Loading...");

		// Pages.
		Transform level = P("LevelPopup", typeof(LevelInfoUI));
		LevelInfoUI info = level.GetComponent<LevelInfoUI>();
		info.tittle = Txt(level, "Title"); info.hard = Txt(level, "Hard"); info.scoreText = Txt(level, "Score");
		info.infoObject = Obj(level, "Info", typeof(Animation));
		info.target = Obj(level, "Target", typeof(Image));
		info.bg = level.GetComponent<Image>();
		// One target sprite per FieldTarget name, loaded as Target/<name> in the order
		// Enum.GetNames returns.
		info.targetSprites = Arts("Target", Enum.GetNames(typeof(FieldTarget)));
		info.modeSprites = Arts("Mode", new object[] { "Step", "Timer" });
		info.bgs = Arts("LevelBg", Seq(3));
		info.starObjects = Many(level, new object[] { "Star1", "Star2", "Star3" }, (p, n) => Txt(p, n, "star").gameObject);
		Transform boosters = Obj(level, "Boosters").transform;
		// The ids are boxed ints, but Many hands them over as strings, so the checks compare
		// against "1" and "5", and anything else gets UpdateNumberBat.
		info.numberObjects = Many(boosters, new object[] { 1, 5, 6 }, (p, id) => {
			// n is declared before Btn so that the click lambda can capture the variable and pass
			// the button itself once it has been assigned. add works the same way.
			GameObject n = null;
			n = Btn(p, "N_" + id, () => info.OnClick_Booster(n), typeof(NumberUI), id == "1" ? typeof(UpdateNumberBook) : id == "5" ? typeof(UpdateNumberCombo) : typeof(UpdateNumberBat));
			n.GetComponent<NumberUI>().stick = Off(Txt(n.transform, "Check", "selected").gameObject);
			n.GetComponent<NumberBoosterUI>().label = n.transform.Find("Text").gameObject;
			GameObject add = null;
			add = Btn(p, "Add_" + id, () => info.OnClick_Booster(add));
			// Each booster also gets an Add_ button and a Mask_ label as siblings; only the N_
			// button is returned.
			Txt(p, "Mask_" + id, "locked");
			return n;
		});
		// Substring(2) strips "N_", e.g. "N_5" becomes "5" and finds "Add_5". The Add and Mask
		// arrays therefore line up with numberObjects.
		info.addObjects = info.numberObjects.Select(n => boosters.Find("Add_" + n.name.Substring(2)).gameObject).ToArray();
		info.boosterMasks = info.numberObjects.Select(n => boosters.Find("Mask_" + n.name.Substring(2)).gameObject).ToArray();
		Localized(Btn(level, "Play", info.Play_OnClick), "play"); Btn(level, "Mode", info.OnClick_Mode); Close(level, info.CloseLevelPopup);

		Transform world = P("WorldSelect");
		Btn(world, "World", ui.OnClick_World); Close(world, hideAll);

		Transform gift = P("DailyGift", typeof(DailyGiftUtil), typeof(UIControl));
		DailyGiftUtil giftUI = gift.GetComponent<DailyGiftUtil>();
		DailyGift giftTimer = r.GetComponent<DailyGift>();
		giftUI.grid = Obj(gift, "Grid");
		// Nine gifts, Gift0 to Gift8. The returned array is not kept; DailyGiftUtil reaches the
		// gifts through grid.
		Many(giftUI.grid.transform, Seq(9), (p, n) => Obj(p, "Gift" + n, typeof(Image), typeof(_2dxFX_Shiny_Reflect), typeof(Animation)));
		// Three texts, Coin50, Coin100 and Coin1000, showing "+50", "+100" and "+1000".
		giftUI.moneyObject = Many(gift, new object[] { 50, 100, 1000 }, (p, n) => Txt(p, "Coin" + n, "+" + n).gameObject);
		Transform giftReward = Off(Obj(gift, "GiftReward", typeof(ShowReward), typeof(Image), typeof(Animation))).transform;
		giftUI.showReward = giftReward.GetComponent<ShowReward>();
		giftUI.showReward.image = giftReward.GetComponent<Image>(); giftUI.showReward.sprites = Arts("Gift", Seq(9));
		giftUI.showReward.numberTextObject = Txt(giftReward, "Number").gameObject;
		// The daily-gift timer on the root, not the page, holds the play button, the wait text and
		// the time text.
		giftTimer.playObject = Btn(gift, "PlayGift", giftUI.PlayGift);
		giftTimer.b23 = Txt(gift, "Wait", "Come back tomorrow").gameObject;
		giftTimer.timeObject = Txt(gift, "Time").gameObject;
		Btn(gift, "Storage", giftUI.On_ClickItem); Close(gift, giftUI.Close_DailyGift);
		Buy(gift, "Gift");

		Transform lucky = P("LuckyWheel", typeof(LuckyWheelUtils));
		LuckyWheelUtils luckyUI = lucky.GetComponent<LuckyWheelUtils>();
		Transform disc = Obj(lucky, "Disc", typeof(DiscScript), typeof(LuckyWheel)).transform;
		LuckyWheel wheel = disc.GetComponent<LuckyWheel>();
		// The wheel and its disc script refer to each other, and the page's util shares the same
		// disc script.
		luckyUI.discScript = wheel.discScript = disc.GetComponent<DiscScript>();
		wheel.discScript.luckyWheel = wheel;
		wheel.discScript.ticker = Obj(lucky, "Ticker");
		wheel.discScript.parentObject = Obj(lucky, "Cells");
		// Eight slices, Slice0 to Slice7, each with an Animation.
		wheel.items = Many(disc, Seq(8), (p, n) => Obj(p, "Slice" + n, typeof(Animation)));
		// The same Spin button is kept on the util and on the wheel.
		luckyUI.playObject = wheel.play_Btn = Btn(lucky, "Spin", wheel.Play);
		luckyUI.watchObject = Ad(lucky, "WatchSpin", typeof(FreeLuckyUnityAdsButton));
		luckyUI.coinObject = Btn(lucky, "CoinSpin", wheel.Play_LuckyWheelByBuyCoin);
		luckyUI.timeObject = Txt(lucky, "Time", "", typeof(LuckyCountDownTime)).gameObject;
		Close(lucky, wheel.Close_OnClick);

		Transform free = P("FreeCoinPopup", typeof(FreeCoinUI));
		FreeCoinUI freeUI = free.GetComponent<FreeCoinUI>();
		Transform watch = Ad(free, "WatchCoin", typeof(FreeIAPUnityAdsButton)).transform;
		FreeIAPUnityAdsButton watchAd = watch.GetComponent<FreeIAPUnityAdsButton>();
		watchAd.timeObject = Txt(watch, "Time").gameObject; watchAd.freeObject = Txt(watch, "Free", "Free").gameObject; watchAd.warningObject = Txt(watch, "Warning", "!").gameObject;
		freeUI.likeBtn = Btn(free, "Like", freeUI.OnClick_Like);
		freeUI.shareBtn = Btn(free, "Share", freeUI.OnClick_Share);
		Btn(free, "Rate", freeUI.OnClick_Rate);
		// The Lucky button's warning mark starts hidden.
		Off(Txt(Btn(free, "Lucky", freeUI.OnClick_Watch).transform, "Warning", "!").gameObject);
		Close(free, hideCurrent);

		Transform achieve = P("Achievement");
		Transform rows = Obj(achieve, "List").transform;
		// Thirteen rows named "1" to "13".
		for (int id = 1; id <= 13; id++) {
			// A per-iteration copy, because the loop variable is shared by every closure made in
			// the loop.
			int n = id;
			Transform row = Obj(rows, n.ToString()).transform;
			Txt(row, "reward", "reward"); Obj(row, "bg", typeof(Image)); Obj(row, "Status", typeof(Image)); Txt(row, "Amount"); Obj(row, "Item", typeof(Image));
			Txt(row, "achieved", "achieved");
			// Claims that achievement by its number, then refreshes that same row's objects.
			Btn(row, "achieve_btn", () => { FieldAchievement.main.Claim(n); FieldAchievement.main.UpdateState(row.gameObject); });
		}
		Close(achieve, hideAll);

		Transform board = P("Leaderboard", typeof(Ranks));
		Ranks ranks = board.GetComponent<Ranks>();
		ranks.parent = Obj(board, "List").transform;
		ranks.loading = Txt(board, "Loading", "Loading...").gameObject;
		ranks.loginObj = Obj(board, "Login");
		// FB_Controller.main is read at click time.
		Btn(ranks.loginObj.transform, "Connect", () => FB_Controller.main.setInit());
		ranks.paneObj = Obj(board, "Pane");
		ranks.frameAvatars = Arts("Rank/Avatar", Seq(4)); ranks.frameOrders = Arts("Rank/Order", Seq(4)); ranks.bgs = Arts("Rank/Bg", Seq(4));
		// A ranked row (medal or plain order with the rank in its child) and the player's own row (order as text).
		GameObject Entry(Transform p, string name, bool own)
		{
			Transform e = Obj(p, name, typeof(Image)).transform;
			Obj(Obj(e, "Avatar", typeof(Image)).transform, "Picture", typeof(Image));
			Txt(e, "Name"); Txt(e, "Text"); Txt(e, "Level");
			if (own) Txt(e, "Order");
			else {
				Obj(e, "Frame", typeof(Image)); Obj(e, "bg", typeof(Image));
				// A ranked row has two order objects, a medal and a plain one, each with a Rank
				// text child.
				Txt(Obj(e, "Order", typeof(Image)).transform, "Rank"); Txt(Obj(e, "OrderNormal", typeof(Image)).transform, "Rank");
			}
			return e.gameObject;
		}
		// The ranked-row template lives under the inactive Prefabs; the player's own row is built
		// directly on the board.
		ranks.prefFriends = Entry(prefabs, "RankEntry", false);
		ranks.myObject = Entry(board, "Me", true);
		Close(board, hideAll);

		Transform friends = P("Friends", typeof(InviteFriends));
		InviteFriends invite = friends.GetComponent<InviteFriends>();
		invite.parent = Obj(friends, "List").transform;
		invite.sprites = Arts("Friend", Seq(2));
		GameObject entry = invite.prefFriends = Obj(prefabs, "FriendEntry", typeof(Image), typeof(ClickCall), typeof(Toggle), typeof(FriendUI));
		Obj(entry.transform, "Avatar", typeof(Image)); Txt(entry.transform, "Name"); Obj(entry.transform, "Background", typeof(Image));
		// A friend's click reaches FriendUI before the check flips (it reads the check as it was); every friend starts checked.
		entry.GetComponent<ClickCall>().Set(entry.GetComponent<FriendUI>(), "OnClick_Check", entry);
		// Clicking SelectAll calls the invite script's OnClick_SelectAll, with the toggle's object
		// as the argument.
		GameObject all = Obj(friends, "SelectAll", typeof(Toggle), typeof(ClickCall));
		all.GetComponent<ClickCall>().Set(invite, "OnClick_SelectAll", all);
		// The template and SelectAll both start on.
		entry.GetComponent<Toggle>().isOn = all.GetComponent<Toggle>().isOn = true;
		Btn(friends, "Send", invite.OnClick_Sent); Close(friends, hideAll);

		Transform storage = P("ItemStoragePopup", typeof(StorageItem));
		StorageItem items = storage.GetComponent<StorageItem>();
		items.parent = Obj(storage, "Items").transform;
		// Storage slots are named by id, from 1 to 11 with no "8".
		Many(items.parent, new object[] { 1, 2, 3, 4, 5, 6, 7, 9, 10, 11 }, (p, id) => { GameObject i = Obj(p, id, typeof(Image)); Txt(i.transform, "Text"); return i; });
		items.text = Txt(storage, "Coins");
		Close(storage, hideAll);

		Transform setting = P("Setting");
		AssistantSetting settingUI = r.GetComponent<AssistantSetting>();
		settingUI.btnSound = Btn(setting, "Sound", settingUI.OnClick_Sound);
		settingUI.btnMusic = Btn(setting, "Music", settingUI.OnClick_Music);
		settingUI.m_spriteSound = Arts("Setting/Sound", new object[] { "on", "off" });
		settingUI.m_spriteMusic = Arts("Setting/Music", new object[] { "on", "off" });
		Btn(setting, "Notification", settingUI.OnClick_Notification);
		Btn(setting, "Help", ui.ShowHelpPopup);
		// Each cheat button passes itself, through the captured b, to FieldLevel.main at click
		// time.
		foreach (string cheat in new[] { "BtnCheat", "BtnCode" }) { GameObject b = null; b = Btn(setting, cheat, () => FieldLevel.main.ClickOnCheat(b)); }
		GameObject hack = Off(Obj(setting, "HackLevel", typeof(InputField)));
		Btn(hack.transform, "Active", () => FieldLevel.main.ActiveLevel());
		// HackLevel is handed to a FieldLevel only when one already exists at build time;
		// otherwise no FieldLevel gets it from here.
		FieldLevel fieldLevel = UnityEngine.Object.FindObjectOfType<FieldLevel>();
		if (fieldLevel) fieldLevel.hackText = hack;
		Close(setting, hideAll);

		for (int i = 0; i < 6; i++) {
			Transform help = P("HelpPopup" + i);
			// Six help pages, HelpPopup0 to HelpPopup5, labelled "Help 1" to "Help 6".
			Txt(help, "Text", "Help " + (i + 1));
			Localized(Btn(help, "Next", ui.ShowNextHelp), "next"); Btn(help, "Back", ui.ShowBackHelp); Close(help, hideAll);
		}
		Transform quit = P("QuitPopup");
		Btn(quit, "Quit", ui.OnClick_QuitGame); Close(quit, hideAll);

		Transform dailyPack = P("DailyPopup", typeof(DailyRewardUtil));
		DailyRewardUtil claim = dailyPack.GetComponent<DailyRewardUtil>();
		claim.tittleText = Txt(dailyPack, "Title");
		claim.totalText1 = Txt(dailyPack, "Days1"); claim.totalText2 = Txt(dailyPack, "Days2"); claim.totalText3 = Txt(dailyPack, "Days3");
		claim.playObject = Btn(dailyPack, "Claim", claim.OnClick_Claim);
		claim.hideObject = Txt(dailyPack, "Claimed", "claimed").gameObject;
		claim.timeObject = Txt(dailyPack, "Time").gameObject;
		Close(dailyPack, daily.Close_OnClick);
		Transform sub = P("SubScriptionPopup", typeof(SubScriptionUtil));
		sub.GetComponent<SubScriptionUtil>().coinText = Txt(sub, "Coin");
		Iap(sub, 12); Close(sub, daily.Close_OnClick);

		Transform push = P("PushGamePopup");
		Image pushIcon = Get<Image>(push, "Icon");
		Text pushName = Txt(push, "Name");
		// Only the Menu scene gets JalvarexPush and a Download button. In other scenes, the page
		// has its icon and name but only Close.
		if (SceneManager.GetActiveScene().name == "Menu") {
			JalvarexPush jp = r.gameObject.AddComponent<JalvarexPush>();
			jp.icon = pushIcon; jp.Gamename = pushName;
			Btn(push, "Download", jp.download);
		}
		Close(push, hideAll);
		Transform rate = P("RateUsPopup");
		Btn(rate, "Rate", () => FB_Controller.main.rateGame()); Close(rate, () => FB_Controller.main.CancelRate());
		// Four pages that hold nothing but a Close that hides all.
		foreach (string plain in new[] { "CongratulationPopup", "NotifySubScription", "MessageBox", "FBFailedPopup" })
			Close(P(plain), hideAll);

		// Game pages.
		Transform win = P("WinPopup", typeof(WinStar));
		WinStar winStar = win.GetComponent<WinStar>();
		// The three stars are texts reading "star", kept in order on WinStar.
		winStar.stars = Many(win, new object[] { "Star1", "Star2", "Star3" }, (p, n) => Txt(p, n, "star").gameObject);
		winStar.scoreText = Txt(win, "Score");
		Localized(Btn(win, "Next", ui.Next_OnClick), "next"); Localized(Btn(win, "Retry", ui.Retry_OnClick), "retry"); Close(win, ui.Close_OnClickWinOrLose);
		// The lose popup and the leave-level warning both show the goal's progress (LoseUI).
		Transform Results(string name)
		{
			// Each results page is a page with LoseUI, a score text, an inactive enemy panel and
			// four inactive goal panels.
			Transform page = P(name, typeof(LoseUI));
			LoseUI loseUI = page.GetComponent<LoseUI>();
			Txt(page, "Score_");
			Transform enemy = Off(Obj(page, "Enemy", typeof(ResultEnemy))).transform;
			ResultEnemy enemies = enemy.GetComponent<ResultEnemy>();
			// Five anchor transforms, P0 to P4, for the enemy icons.
			enemies.positions = Many(enemy, Seq(5), (p, n) => Obj(p, "P" + n)).Select(g => g.transform).ToArray();
			GameObject[] kinds = Many(enemy, new object[] { "Spider", "Frog", "Penguine", "Tomb", "Narrow" }, (p, n) => { GameObject k = Obj(p, n, typeof(Image)); Txt(k.transform, "Text"); return k; });
			// The fields are assigned by index, in the same order as the names just above.
			enemies.spiderObject = kinds[0]; enemies.frogObject = kinds[1]; enemies.penguineObject = kinds[2]; enemies.tombObject = kinds[3]; enemies.narrowObject = kinds[4];
			loseUI.enemyObject = enemy.gameObject;
			// Each goal panel starts inactive with a Text child; the collect panel has only an
			// Image as its script.
			GameObject Result(string kind, Type t) { GameObject g = Off(Obj(page, kind, t)); Txt(g.transform, "Text"); return g; }
			loseUI.webObject = Result("Web", typeof(ResultWeb)); loseUI.iceObject = Result("Ice", typeof(ResultIce));
			loseUI.missionObject = Result("Mission", typeof(ResultMission)); loseUI.collectObject = Result("Collect", typeof(Image));
			return page;
		}
		Transform lose = Results("LosePopup");
		// Only the lose popup gets a title, through TittleUI.
		Txt(Obj(lose, "Title", typeof(TittleUI)).transform, "Text");
		Localized(Btn(lose, "Retry", ui.Retry_OnClick), "retry"); Close(lose, ui.Close_OnClickWinOrLose);
		Transform warning = Results("WarningPopup");
		Txt(warning, "Text", "Leave the level? It costs a life.");
		// Quit leaves through Release_OnPause, Retry restarts in game, and Close continues play.
		Btn(warning, "Quit", ui.Release_OnPause); Localized(Btn(warning, "Retry", ui.RetryOnGame_OnClick), "retry"); Close(warning, ui.Continue_OnClick);
		Transform blast = P("BlastPopup", typeof(UIControl));
		// Buy goes to this page's own UIControl, which also receives the shared ShowPurchase.
		Btn(blast, "Buy", Shop(blast).OnClick_BuyBlast); Close(blast, ui.OnClick_CloseBlast);
		Transform useMove = P("UseExtraMovePopup");
		// The count text carries OutOfMoveUI; the time popup below uses OutOfTimeUI in the same
		// way.
		Txt(useMove, "Count", "", typeof(OutOfMoveUI));
		{ GameObject b = null; b = Btn(useMove, "Move_1", () => ui.OnClick_UseExtraMove(b)); }
		Close(useMove, ui.Close_OnClickExtra);
		Transform useTime = P("UseExtraTimePopup");
		Txt(useTime, "Count", "", typeof(OutOfTimeUI));
		{ GameObject b = null; b = Btn(useTime, "Time_1", () => ui.OnClick_UseExtraTime(b)); }
		Close(useTime, ui.Close_OnClickExtra);

		ui.winPopup = win.gameObject;
		ui.losePopup = lose.gameObject;
		// The page list is frozen here, so it holds only the pages made above, in the order they
		// were made.
		ui.pages = pages.ToArray();
		return ui;
	}

	/// <summary>A listener the scene sets on a UI object's click (an event trigger): the method of target with an object
	/// argument; Instantiate points both at the copy.</summary>
	public class ClickCall : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
	{
		/// <summary>
		/// The script whose method the click calls.
		/// </summary>
		public MonoBehaviour target;
		public string method;
		public GameObject argument;
		/// <summary>
		/// Sets all three fields at once.
		/// </summary>
		public void Set(MonoBehaviour t, string m, GameObject a) { target = t; method = m; argument = a; }
		/// <summary>
		/// SendMessage looks up the method by name on target's object at click time and passes the
		/// stored object as the argument.
		/// </summary>
		public void OnPointerClick(UnityEngine.EventSystems.PointerEventData data) { target.SendMessage(method, argument); }
	}
}
