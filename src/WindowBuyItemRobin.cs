/*
 * Offers the Robin supporter for gold and shows the panel with a drop-in animation. Paying 8000
 * gold adds 3 to supporterRobin; after the player acknowledges the message, the window closes and
 * the current game continues. With too little gold, the gold shop is offered instead. Closing by
 * either route calls the game board's ContinueGameAfterLoseMoves.
 */
using UnityEngine;

public class WindowBuyItemRobin : WindowBase {
    public override WindowType windowType {
        get {
            return WindowType.BUYITEMROBIN;
        }
    }
    public UITextMesh price_coin;
    public UITextMesh price_gold;
    public UIImageButton buy_Gold;
    public UIImageButton bntClose;
    public float timeMoveWindow = 1;
    bool pauseWhenBuy;
    // Use this for initialization
    void Start () {
        buy_Gold.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            pauseWhenBuy = true;
            // The price is written here, in UseGold and in the label set by Show, and all three
            // must change together.
            if (MonoSingleton<PlayerInfo>.Instance.mData.gold >= 8000f)
            {
                MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop", "Buy Skill Robin Success - Gold", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
                MonoSingleton<PlayerInfo>.Instance.mData.UseGold(8000);
                MonoSingleton<PlayerInfo>.Instance.mData.supporterRobin+=3;
                MonoSingleton<WindowManager>.Instance.ShowMessage("Buy Item success!", "Ok", () =>
                {
                    CloseAndContinueGame();
                });
            }
            else
            {
                // When gold is short, the acknowledgement opens the gold shop while this window
                // stays open behind it, so the player can retry after buying.
                MonoSingleton<WindowManager>.Instance.ShowMessage("Sorry! You not enought gold! \n Please buy gold, now!", "Ok", () =>
                {
                    WindowBuyGold window = MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
                    pauseWhenBuy = true;
                    window.ShowBuyGold(() =>
                    {
                        pauseWhenBuy = false;
                    });
                });
                MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop", "Buy Item Robin - No GOLD", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
            }

        });
        bntClose.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            CloseAndContinueGame();
            
        });    
    }
	
	// Update is called once per frame
	void Update () {

    }
    public override void Show()
    {
        base.Show();
        pauseWhenBuy = false;
        price_gold.SetText("" + 8000f);
        mainWindow.transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        // Slides the panel from y 10 down to 0; when the move completes, iTween sends ShowStar to
        // this object.
        iTween.MoveTo(mainWindow, iTween.Hash("y", 0, "time",timeMoveWindow,
            "easetype", iTween.EaseType.easeOutBack, "oncomplete", "ShowStar", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// The close button and a successful purchase both end here, so the game resumes through one
    /// path once the slide-out finishes.
    /// </summary>
    public void CloseAndContinueGame()
    {
        Debug.Log("CloseAndContinueGame");
        Close(() =>
        {
            MonoSingleton<GameBoard>.Instance.ContinueGameAfterLoseMoves();
        });
    }

}
