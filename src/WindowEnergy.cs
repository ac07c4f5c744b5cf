/*
 * Runs an out-of-moves offer during a game that counts down from 10 seconds and, if the player
 * does nothing, closes itself and continues the game. Paying 3000 gold adds 20 moves to the game
 * board, and the window closes once the message is acknowledged. With too little gold, the gold
 * shop opens and the countdown pauses until that shop closes. Each exit goes through
 * CloseAndContinueGame, which calls the board's ContinueGameAfterLoseMoves after the slide-out.
 */
using UnityEngine;

public class WindowEnergy : WindowBase {
    public override WindowType windowType {
        get {
            return WindowType.NO_ENERGY;
        }
    }
    public UITextMesh price_coin;
    public UITextMesh price_gold;
    public UITextMesh time_countDown;
    public UITextMesh count_moves;
    public UIImageButton buy_Gold;
    public UIImageButton bntClose;
    public int TIME_DOWN;
    float countDown;
    /// <summary>
    /// True from a buy click until the gold shop reports closing; while it is set, Update stops the
    /// countdown.
    /// </summary>
    bool pauseWhenBuy;
    public float timeShow = 0.5f;
	// Use this for initialization
	void Start () {
        buy_Gold.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            // Pausing at once keeps the timer from closing the window while the message or the
            // shop is open.
            pauseWhenBuy = true;
            if (MonoSingleton<PlayerInfo>.Instance.mData.gold >= 3000f)
            {
                MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop", "Buy Skill Franky Success - Gold", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
                MonoSingleton<PlayerInfo>.Instance.mData.UseGold(3000);
                MonoSingleton<GameBoard>.Instance. AddMoves(20);
                MonoSingleton<WindowManager>.Instance.ShowMessage("Refill cola success!", "Ok", () =>
                {
                    CloseAndContinueGame();
                 });
            }
            else
            {
                MonoSingleton<WindowManager>.Instance.ShowMessage("Sorry! You not enought gold! \n Please buy gold, now!", "Ok", () =>
                {
                    WindowBuyGold window = MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
                    pauseWhenBuy = true;
                    window.ShowBuyGold(() =>
                    {
                        pauseWhenBuy = false;
                    });
                });
                MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop", "Buy Energy - No GOLD", "" + MonoSingleton<PlayerInfo>.Instance.mData.level, (long)Time.fixedTime);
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
        if (!pauseWhenBuy)
        {
            countDown -= Time.deltaTime;
        }
        // The label shows the countdown truncated, e.g. 3.7 seconds left shows as 3.
        time_countDown.SetText("" + (int)countDown);
        // Running out of time counts as declining the offer.
        if (countDown <= 0)
        {
            CloseAndContinueGame();
        }
    }
    public override void Show()
    {
        base.Show();
        pauseWhenBuy = false;
        // Each Show restarts the countdown at 10 seconds and unpauses it.
        countDown = 10f;
        price_gold.SetText("" + 3000f);
        // These labels repeat the values the buy handler uses (3000 gold, 20 moves), so both
        // places must change together.
        count_moves.SetText("" + 20);
        time_countDown.SetText("" + (int)countDown);
        mainWindow.transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        iTween.MoveTo(mainWindow, iTween.Hash("time", timeShow, "y", 0, "easetype" ,iTween.EaseType.easeOutBack,"oncomplete", "FinishShow"));
    }
    public void CloseAndContinueGame()
    {
        Debug.Log("CloseAndContinueGame");
        Close(() =>
        {
            MonoSingleton<GameBoard>.Instance.ContinueGameAfterLoseMoves();
        });
    }
}
