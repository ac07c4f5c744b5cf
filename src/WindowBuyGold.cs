/*
 * Runs the gold shop window. Four buttons start store purchases through OpenIAB, and the store's
 * purchase-succeeded event is turned into an in-game reward. A product id is mapped through
 * PACKAGE_BY_SKU to a package. That package's config in GOLDs gives the gold and extra counts
 * added to the player data, which is then saved. The handler is registered in Start and removed in
 * OnDestroy, so it stays subscribed while the window is hidden. ShowBuyGold stores a callback that
 * runs after the close animation, once the screen the player came from is shown again.
 */
using UnityEngine;

using OnePF;
using System.Collections.Generic;
using System;
public class WindowBuyGold : WindowBase {
    public override WindowType windowType {
        get
        {
            return WindowType.BUY_GOLD;
        }
    }

    /// <summary>
    /// The second and third constructor arguments are the price and volume constants. Only
    /// GOLD_PACKAGE4 passes non-zero trailing arguments, and only that package gets the dedicated
    /// popup in Reward.
    /// </summary>
    public Dictionary<GoldPackage, GoldPackageConfig> GOLDs = new Dictionary<GoldPackage, GoldPackageConfig>()
    {
        { GoldPackage.GOLD_PACKAGE1, new GoldPackageConfig("gold_package1", Constants.GOLD_PACKAGE1_PRICE,Constants.GOLD_PACKAGE1_VOLUME, 0, 0, 0,0,0) },
        { GoldPackage.GOLD_PACKAGE2, new GoldPackageConfig("gold_package2", Constants.GOLD_PACKAGE2_PRICE,Constants.GOLD_PACKAGE2_VOLUME, 0,0,0,0,0) },
        { GoldPackage.GOLD_PACKAGE3, new GoldPackageConfig("gold_package3", Constants.GOLD_PACKAGE3_PRICE,Constants.GOLD_PACKAGE3_VOLUME, 0, 0, 0,0,0) },
        { GoldPackage.GOLD_PACKAGE4, new GoldPackageConfig("gold_package4", Constants.GOLD_PACKAGE4_PRICE,Constants.GOLD_PACKAGE4_VOLUME, 5, 5, 5,5,5) },
    };

    /// <summary>
    /// The store ids of the packages, as BuyGold maps them.
    /// </summary>
    static readonly Dictionary<string, GoldPackage> PACKAGE_BY_SKU = new Dictionary<string, GoldPackage>()
    {
        { "vn.zenmenix.kop.gold.tier1", GoldPackage.GOLD_PACKAGE1 },
        { "vn.zenmenix.kop.gold.tier2", GoldPackage.GOLD_PACKAGE2 },
        { "vn.zenmenix.kop.gold.tier5", GoldPackage.GOLD_PACKAGE3 },
        { "vn.zenmenix.kop.gold.tier10", GoldPackage.GOLD_PACKAGE4 },
    };

    public UIImageButton bntGold1;
    public UIImageButton bntGold2;
    public UIImageButton bntGold3;
    public UIImageButton bntGold4;
    public UIImageButton bntClose;
    public PopupBuyGold popupBuyGold;
    /// <summary>
    /// Duration of the scale-up animation that Show plays.
    /// </summary>
    public float timeScaleWindow;
    /// <summary>
    /// Set by ShowBuyGold and run after the close button's close animation; it is not reset, so a
    /// later plain Show reuses the previous callback.
    /// </summary>
    private System.Action callBackBuyGold;
    // Use this for initialization
    void Start () {
        // The event is static, so OnDestroy must remove this handler, or the event keeps calling a
        // destroyed window.
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        // Each buy button plays the click, logs an analytics event with the player level and the
        // fixed time, then asks the store for its product. Gold is granted only later, in
        // OnPurchaseSucceeded.
        bntGold1.SetOnClick(()=>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop-gold", "Click-BuyPackage1", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
            OpenIAB.purchaseProduct("vn.zenmenix.kop.gold.tier1");
            
    });

        bntGold2.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop-gold", "Click-BuyPackage2", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
            OpenIAB.purchaseProduct("vn.zenmenix.kop.gold.tier2");
        });
        bntGold3.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop-gold", "Click-BuyPackage3", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
            OpenIAB.purchaseProduct("vn.zenmenix.kop.gold.tier5");
        });
        bntGold4.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop-gold", "Click-BuyPackage4", "" +MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
            OpenIAB.purchaseProduct("vn.zenmenix.kop.gold.tier10");
        });
        bntClose.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Debug.Log("Close BuyGold Click");
            // After the slide-out, whichever screen is still active is shown again, game play
            // checked first and then the world map; the caller's callback runs after that.
            Close(() =>
               {
                   if (MonoSingleton<SceneManager>.Instance._gamePlay.gameObject.activeSelf)
                   {
                       MonoSingleton<SceneManager>.Instance.Show(GameScreen.GamePlay, true);
                   }
                   else if (MonoSingleton<SceneManager>.Instance._gameWorldMap.gameObject.activeSelf)
                   {
                       MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
                   }
                   if (callBackBuyGold!=null)
                   {
                       callBackBuyGold();
                   }
               });
            });
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy() {
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
    }

    /// <summary>
    /// The store confirmed a purchase: a gold package is rewarded.
    /// </summary>
    void OnPurchaseSucceeded(Purchase purchase) {
        // Products missing from PACKAGE_BY_SKU are ignored, so a new store product needs an entry
        // here and in GOLDs before it grants anything.
        if (PACKAGE_BY_SKU.ContainsKey(purchase.Sku)) {
            Reward(PACKAGE_BY_SKU[purchase.Sku]);
        }
    }

    /// <summary>
    /// Entry point for other windows; the callback fires when this window is closed with its close
    /// button.
    /// </summary>
    public void ShowBuyGold(System.Action callback)
    {
        callBackBuyGold = callback;
        Show();
    }
    public override void Show()
    {
        MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop-gold", "ShowBuyGold", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
        base.Show();
        // Starts the panel at a fifth of its size and grows it to full size with an overshooting
        // ease; iTween calls FinishShow when done.
        mainWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        iTween.ScaleTo(mainWindow, iTween.Hash("scale", Vector3.one, "time", timeScaleWindow,
            "easetype", iTween.EaseType.easeOutBack, "oncomplete", "FinishShow"));
    }

    
    public override void Close(Action callBack)
    {
        base.Close(callBack);


    }

    /// <summary>
    /// Adds the package's gold and its nami, zoro and sanji counts to the player data, tells the
    /// player, refreshes the world map and saves. A package missing from GOLDs makes the lookup
    /// throw.
    /// </summary>
    public void Reward(GoldPackage goldPacke) {
        GoldPackageConfig config = GOLDs[goldPacke];
        MonoSingleton<PlayerInfo>.Instance.mData.gold += config.goldAmount;
        Debug.Log("gold Award = " + config.goldAmount);
        MonoSingleton<PlayerInfo>.Instance.mData.nami += config.namiCount;
        MonoSingleton<PlayerInfo>.Instance.mData.zoro += config.zoroCount;
        MonoSingleton<PlayerInfo>.Instance.mData.sanji += config.sanjiCount;
        
        // GOLD_PACKAGE4 passes its config to popupBuyGold; every other package gets a plain
        // message with the gold amount.
        if (goldPacke == GoldPackage.GOLD_PACKAGE4) {
            popupBuyGold.Show(config);
        } else { 
            MonoSingleton<WindowManager>.Instance.ShowMessage("Purchased success \n You have: "+ config.goldAmount+" gold", "Ok", () => {
            
            });
        }
        // The world map view is updated whichever screen is active at the time of the purchase.
        MonoSingleton<SceneManager>.Instance._gameWorldMap.GetComponent<WorldMapController>().UpdateView();
        MonoSingleton<PlayerInfo>.Instance.mData.Save();
    }
}
