/*
 * Runs the in-game decoratives shop page. Each entry in decoratives pairs a decorative type with
 * its button, icon and labels, and setData fills them from the decorative table and the player's
 * purchases whenever the page is enabled. purchaseDecorative is bound to the buttons with the type
 * as an int. It checks game-flow guards, charges coins or gems, records the purchase in
 * InGameDecoratives, and updates the scene through InGameDecorationsHandler or the basket stand.
 * Additional baskets can be bought repeatedly; other decoratives are bought once and then toggle
 * on and off.
 */
using UnityEngine;

public class InGameDecorativeshandler : Singleton<InGameDecorativeshandler> {

	[System.Serializable]
	public struct DecorativeObject{
		public INGAME_DECORATIVE_TYPE type;
		public UnityEngine.UI.Button btn;
		public UnityEngine.UI.Image icon;
		public UnityEngine.UI.Text limitText;
		public UnityEngine.UI.Text coinsText;
		public UnityEngine.UI.Text nameText;
		public UnityEngine.UI.Image purchaseIcon;
		public UnityEngine.UI.Image LockTint;
		public UnityEngine.UI.Image Tick;
		public UnityEngine.UI.Text xpText;
	}

	public DecorativeObject[] decoratives;

	public ButtonSelectionController controller;
	public UnityEngine.UI.Text decorationsTxt;

	/// <summary>
	/// The loop does not break, so the last matching entry wins. With no match, the result has type
	/// DECORATIVE_NONE and null UI references.
	/// </summary>
	public DecorativeObject getDecorativeObject(INGAME_DECORATIVE_TYPE type){
		DecorativeObject decorativeObject = new DecorativeObject ();
		decorativeObject.type = INGAME_DECORATIVE_TYPE.DECORATIVE_NONE;
		for(int i = 0; i<decoratives.Length;i++){
			if(decoratives[i].type == type){
				decorativeObject = decoratives [i];
			}
		}
		return decorativeObject;
	}

	/// <summary>
	/// Refreshes on every open, so locks, ticks and prices match the current purchases.
	/// </summary>
	void OnEnable(){
		setData ();
	}

	/// <summary>
	/// The int is cast to INGAME_DECORATIVE_TYPE, so each button must pass the enum's numeric
	/// value.
	/// </summary>
	public void purchaseDecorative(int type){
		// No purchase while the loading shutter is active or not fully open.
		if (Singleton<LoadinShutter>.Instance.isLoadingActive)
            return;
        if (Singleton<LoadinShutter>.Instance.getLoadingState() != LoadinShutter.open)
            return;
        // Blocked during the first two days unless the game-finish page is current, and while the
        // next-day hand hint is shown. For example, day 2 on a normal page is ignored, day 2 on
        // the finish page is allowed, and day 3 is allowed unless the hand shows.
        if ((XP.CurrentDAY <= 2 && !UIManager.CurrentPage.Equals(UI_PAGES_ID.GAME_FINISH)) || (GameOverScreen.Instance != null && GameOverScreen.Instance.NextDayHandObject.activeSelf))
            return;
		// Played before the balance check; a successful basket purchase stops it and plays
		// ITEM_READY instead.
		SoundManager.Play (SOUND.BTN_CLICK);
		INGAME_DECORATIVE_TYPE decorativeType = (INGAME_DECORATIVE_TYPE)type;
		IngameDecorativeDeatails decorative = InGameDecoratives.GetDecorative(decorativeType);
		// Additional baskets can be bought again and again. The basket is marked as purchased only
		// once AdditionalBaskets reaches the stand's default basket count, and from then on
		// setData locks its button (at once when the page stays open).
		if (decorativeType == INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET) {
			if(decorative.buyType == BUY_TYPE.COIN){
				// With price 50 and 120 coins, 70 remain; with 40 coins, the coins page opens and
				// nothing is charged.
				if (XP.Coins >= decorative.PricePerDecorative) {
					XP.Coins -= decorative.PricePerDecorative;
					Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Coins_Key,decorative.PricePerDecorative, "Ingame Decorative baught");
					InGameDecoratives.Instance.AdditionalBaskets ++;
					Singleton<TextManager>.Instance.addText (InBucketStandController.Instance.gameObject, TextManager.TEXTS.PLUS_1_Basket);
					Singleton<SupermallEngine>.Instance.showUIEffect (InBucketStandController.Instance.gameObject.transform.position,0);
					SoundManager.Stop (SOUND.BTN_CLICK);
					SoundManager.Play (SOUND.ITEM_READY);
					InBucketStandController.Instance.updateBucketsAvailable ();
					// For example, with 3 default baskets, the third purchase records the basket
					// as purchased.
					if(InGameDecoratives.Instance.AdditionalBaskets >= InBucketStandController.Instance.defaultAvailableBaskets){
					InGameDecoratives.Instance.alreadyPurchasedDecoratives.Add (decorativeType);
						Singleton<CustomAnalytics>.Instance.IngameDecorativePlanted(decorative.TYPE.ToString(),decorative.PricePerDecorative, CustomAnalytics.Coins_Key);
						// Only the coin path refreshes and keeps the page open, so another basket
						// can be bought right away; the gem path closes the page after each
						// basket.
						setData ();
					}
				}else{
					UIManager.Instance.openCoinsPage ();
				}
			}else{
				if (XP.Gems >= decorative.PricePerDecorative) {
					XP.Gems -= decorative.PricePerDecorative;
					Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key,decorative.PricePerDecorative, "Ingame Decorative baught");
					InGameDecoratives.Instance.AdditionalBaskets ++;
					Singleton<TextManager>.Instance.addText (InBucketStandController.Instance.gameObject, TextManager.TEXTS.PLUS_1_Basket);
					InBucketStandController.Instance.updateBucketsAvailable ();
					Singleton<SupermallEngine>.Instance.showUIEffect (InBucketStandController.Instance.gameObject.transform.position,0);
					SoundManager.Stop (SOUND.BTN_CLICK);
					SoundManager.Play (SOUND.ITEM_READY);
					if(InGameDecoratives.Instance.AdditionalBaskets >= InBucketStandController.Instance.defaultAvailableBaskets){
					InGameDecoratives.Instance.alreadyPurchasedDecoratives.Add (decorativeType);
						Singleton<CustomAnalytics>.Instance.IngameDecorativePlanted(decorative.TYPE.ToString(),decorative.PricePerDecorative, CustomAnalytics.Gems_Key);
					}
					close ();
				}else{
					UIManager.Instance.openGemsPage ();
				}
			}
		} else {
			// Other decoratives are sold once: the first tap buys and enables one.
			if (!InGameDecoratives.Instance.isAlreadyPurchsed (decorativeType)) {
				if (decorative.buyType == BUY_TYPE.COIN) {
					if (XP.Coins >= decorative.PricePerDecorative) {
						XP.Coins -= decorative.PricePerDecorative;
						Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Coins_Key,decorative.PricePerDecorative, "Ingame Decorative baught");
						// Order here: purchase recorded, analytics logged, scene objects enabled,
						// XP reward given, then the stored enabled state set.
						InGameDecoratives.Instance.alreadyPurchasedDecoratives.Add (decorativeType);
						Singleton<CustomAnalytics>.Instance.IngameDecorativePlanted (decorative.TYPE.ToString(),decorative.PricePerDecorative, CustomAnalytics.Coins_Key);
						InGameDecorationsHandler.Instance.EnableDecorativesPurchsed (decorativeType);
						InGameDecorationsHandler.Instance.addXp(decorative.XpToReward, decorative.TYPE );
						InGameDecoratives.Instance.enableDecorative (decorativeType);
						close ();
					} else {
						UIManager.Instance.openCoinsPage ();
					}
				} else {
					if (XP.Gems >= decorative.PricePerDecorative) {
						XP.Gems -= decorative.PricePerDecorative;
						Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, decorative.PricePerDecorative, "Ingame Decorative baught");
						Singleton<CustomAnalytics>.Instance.IngameDecorativePlanted (decorative.TYPE.ToString(), decorative.PricePerDecorative, CustomAnalytics.Gems_Key);
						InGameDecoratives.Instance.alreadyPurchasedDecoratives.Add (decorativeType);
						InGameDecorationsHandler.Instance.EnableDecorativesPurchsed (decorativeType);
						InGameDecorationsHandler.Instance.addXp(decorative.XpToReward, decorative.TYPE );
						InGameDecoratives.Instance.enableDecorative (decorativeType);
						close ();
					} else {
						UIManager.Instance.openGemsPage ();
					}
				}
			} else {
				// Already owned: the tap toggles the decorative off or on, both in the stored
				// state and in the scene, at no cost, then closes the page.
				if (InGameDecoratives.Instance.isDecorativeEnabled (decorativeType)) {
					InGameDecoratives.Instance.disableDecorative (decorativeType);
					InGameDecorationsHandler.Instance.DisableDecorativesPurchsed (decorativeType);
					close ();
				} else {
					InGameDecoratives.Instance.enableDecorative (decorativeType);
					InGameDecorationsHandler.Instance.EnableDecorativesPurchsed (decorativeType);
					close ();
				}
			}
		}
	}
	public void setData(){
		decorationsTxt.text = SupermallConstants.Decoratives;
		decorationsTxt.font = Assets.SimpleLocalization.Localise.getFont ();
		if (decoratives != null) {
			for (int i = 0; i < decoratives.Length; i++) {
			// Table row for this entry's type; price, currency, icon and XP all come from it.
			IngameDecorativeDeatails decorative = InGameDecoratives.GetDecorative (decoratives [i].type);
			decoratives [i].icon.sprite = LoadAllAssets.GetIngameDecorativeIcon(decorative.TYPE);
			// limitText is hidden for every row; only its font is set below.
			decoratives[i].limitText.gameObject.SetActive(false);
			decoratives [i].coinsText.text = decorative.PricePerDecorative.ToString();
			decoratives[i].limitText.font = Assets.SimpleLocalization.Localise.getFont();
			decoratives[i].coinsText.font = Assets.SimpleLocalization.Localise.getFont();
			if (decorative.buyType == BUY_TYPE.COIN) {
				decoratives [i].purchaseIcon.sprite = LoadAllAssets.Coins;
			} else {
				decoratives [i].purchaseIcon.sprite = LoadAllAssets.Gems;
			}
			decoratives [i].nameText.text = InGameDecoratives.getDecorativeName (decoratives [i].type);
			decoratives[i].nameText.font = Assets.SimpleLocalization.Localise.getFont();
			// The basket row locks once purchased and never shows XP.
			if(decorative.TYPE == INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET){
				if(InGameDecoratives.Instance.isAlreadyPurchsed(decorative.TYPE)){
					decoratives [i].btn.interactable = false;
					decoratives[i].LockTint.gameObject.SetActive(true);

				}else{
					decoratives [i].btn.interactable = true;
					decoratives[i].LockTint.gameObject.SetActive(false);
				}
				decoratives[i].xpText.gameObject.SetActive(false);
			}else{
				// Owned decorative: the price block (the purchase icon's parent) is hidden and
				// Tick shows whether it is enabled. The button is not set non-interactable, so a
				// tap still toggles it.
				if(InGameDecoratives.Instance.isAlreadyPurchsed(decorative.TYPE)){
					decoratives[i].LockTint.gameObject.SetActive(false);
					decoratives[i].purchaseIcon.transform.parent.gameObject.SetActive(false);
					if( InGameDecoratives.Instance.isDecorativeEnabled(decorative.TYPE))
					{
						decoratives[i].Tick.gameObject.SetActive(true);
					}
					else
					{
						decoratives[i].Tick.gameObject.SetActive(false);
					}
					 
					decoratives[i].xpText.gameObject.SetActive(false);
				}else{
					decoratives[i].LockTint.gameObject.SetActive(false);
					decoratives[i].btn.interactable = true;
					// The label joins "+", the reward and the localised XP word; a reward of 15
					// uses "+", "15" and that word.
					decoratives [i].xpText.text = Util.AppendString ("+",decorative.XpToReward.ToString(),SupermallConstants.XP);
					decoratives[i].xpText.font = Assets.SimpleLocalization.Localise.getFont();
				}

			}
		  }
		}
	}

	/// <summary>
	/// Called after each completed purchase or toggle to play the click and hide the shop page.
	/// </summary>
	public void close(){
		SoundManager.Play (SOUND.BTN_CLICK);
		UIManager.HidePage(UI_PAGES_ID.InGameDecoratives);
	}
}
