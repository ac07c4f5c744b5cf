/*
 * Keeps the player's progress and settings in UserData, stored in PlayerPrefs as one integer per
 * field plus a text block for level scores. Lives regenerate lazily: life and life_timestamp are
 * moved forward only when UseLife runs, while GetLife and GetWatingTime work out the current state
 * from the clock without storing it. AddLife and FillFullLife call UseLife(0) first so they start
 * from the current count. PlayerInfo is the singleton that loads this data in Awake; UserScore,
 * GoldPackageConfig and SkillItemConfig are plain data holders.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using System;

[Serializable]
public class UserData
{
    public int facebook_id = 0;
    public int level = 0;
    public int gold = 0;
    public int zoro = 0;
    public int nami = 0;
    public int sanji = 0;
    public int supporterZoro = 0;
    public int supporterNami = 0;
    public int supporterSanji = 0;
    public int supporterRobin = 0;
    public int life = 0;
    /// <summary>
    /// Unix time in seconds from which the next regenerated life is counted; it is private, so it
    /// changes only through Load, Reset and the life methods.
    /// </summary>
    int life_timestamp = 0;
    public int map = 0;
    public int music = 0;
    public int sound = 0;
    public int effect = 0;
    public bool isFirstQuit = false;

    public List <UserScore> scores = new List<UserScore> ();

    public UserData()
    {
    }

	/// <summary>
	/// Returns the first score stored for that level, or null when there is none.
	/// </summary>
	public UserScore GetUserScore (int level) {
        return this.scores.Find(x => x.level == level);
	}

	/*Score Data Serialization */
	private string SerializeScores (List <UserScore> scores) {
        StringBuilder builder = new StringBuilder();
        builder.Append(this.facebook_id).Append(Environment.NewLine);
		for (int i = 0; i < scores.Count; i++) {
		    builder.Append (scores[i].level).Append ("_")
                .Append(scores[i].score).Append("_")
                .Append(scores[i].starCount).Append(Environment.NewLine);
		}

        return builder.ToString();
	}

	private void DeserializeScores(string hdd, List<UserScore> userScores)
	{
        // StringSplitOptions.None keeps the empty last element left by the trailing newline; the
        // length check below skips it.
        var lines = hdd.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
		userScores.Clear ();

        // An empty block, as before anything is saved, leaves the list cleared and facebook_id
        // unchanged.
        if (lines.Length > 0 && lines[0].Length > 0)
        {
            this.facebook_id = int.Parse(lines[0]);
            for (int i = 1; i < lines.Length; i++)
            {
                // Lines of three characters or fewer are skipped; the shortest entry, such as
                // "1_0_0", is five.
                if (lines[i].Length > 3) {
                    var userScore = new UserScore(lines[i].Split(new string[]{"_"}, StringSplitOptions.None));
                    userScores.Add(userScore);
                }
            }
        }
	}

    public void SaveScores()
    {
        var hdd = SerializeScores(this.scores);
        PlayerPrefs.SetString ("scores", hdd);
    }

    public void LoadScores()
    {
		string hdd = PlayerPrefs.GetString ("scores", string.Empty);
        Debug.Log(string.Format("[{0}]", hdd));

        this.DeserializeScores(hdd, this.scores);
    }

    /// <summary>
    /// Subtracts with no lower bound and saves; below 10000 gold it also loads the BUY_GOLD window
    /// through WindowManager and deactivates it.
    /// </summary>
    public void UseGold(int numberGold)
    {
        this.gold -= numberGold;

        if (this.gold < 10000)
        {
            var window = WindowManager.Instance.Load<WindowBuyGold> (WindowType.BUY_GOLD);
            window.gameObject.SetActive (false);
        }
        this.Save();
    }

    /// <summary>
    /// Writes each field under its own key without calling PlayerPrefs.Save; the supporter counts,
    /// map and facebook_id are not written, and scores go through SaveScores.
    /// </summary>
    public void Save()
    {
		PlayerPrefs_AntiCheat_Set ("level", this.level);
		PlayerPrefs_AntiCheat_Set ("gold", this.gold);
		PlayerPrefs_AntiCheat_Set ("zoro", this.zoro);
		PlayerPrefs_AntiCheat_Set ("nami", this.nami);
		PlayerPrefs_AntiCheat_Set ("sanji", this.sanji);
		PlayerPrefs_AntiCheat_Set ("life", this.life);
        PlayerPrefs_AntiCheat_Set("life_timestamp", this.life_timestamp);
        PlayerPrefs_AntiCheat_Set("music", this.music);
        PlayerPrefs_AntiCheat_Set("sound", this.sound);
        PlayerPrefs_AntiCheat_Set ("effect", this.effect);
		int firstQuit = (this.isFirstQuit ? 1 : 0);
		PlayerPrefs_AntiCheat_Set ("firstExit",firstQuit);
    }

    /// <summary>
    /// Both helpers pass values straight to PlayerPrefs unchanged.
    /// </summary>
    public void PlayerPrefs_AntiCheat_Set(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public int PlayerPrefs_AntiCheat_Get(string key, int defValue)
    {
        return PlayerPrefs.GetInt(key, defValue);
    }

    public void Load()
    {
		// Defaults on first run: level 1, a full LIFE_POOL of lives, music, sound and effects on,
		// and a timestamp of now so regeneration counts from the first load.
		this.level = PlayerPrefs_AntiCheat_Get("level", 1);
		this.gold = PlayerPrefs_AntiCheat_Get("gold", 0);
		this.zoro = PlayerPrefs_AntiCheat_Get("zoro", 0);
		this.nami = PlayerPrefs_AntiCheat_Get("nami", 0);
		this.sanji = PlayerPrefs_AntiCheat_Get("sanji", 0);
		this.life = PlayerPrefs_AntiCheat_Get("life", GameplayConfig.LIFE_POOL);
        this.life_timestamp = PlayerPrefs_AntiCheat_Get("life_timestamp", Util.UnixTimestamp(DateTime.Now));
        this.music = PlayerPrefs_AntiCheat_Get("music", 1);
        this.sound = PlayerPrefs_AntiCheat_Get("sound", 1);
        this.effect = PlayerPrefs_AntiCheat_Get("effect", 1);
        this.isFirstQuit = PlayerPrefs.GetInt("firstExit", 0) == 1;
    }

	/// <summary>
	/// Returns number when enough lives are available and 0 otherwise; UseLife(0) just stores
	/// regenerated lives. The timestamp moves forward only by the whole intervals used up, so
	/// progress toward the next life is kept. For example, life 5 with 2000 s elapsed gives filled
	/// = 2, life 7 and a timestamp 1800 s later.
	/// </summary>
	public int UseLife(int number)
    {
        int now = Util.UnixTimestamp(DateTime.Now);

        int filled = this.GetFilledLife();
        this.life += filled;
        this.life_timestamp += filled * GameplayConfig.LIFE_REGEN_SPEED;

        // On this early return Save is skipped, so the regenerated lives added above stay in
        // memory only.
        if (this.life < number) {
            return 0;
        }

        // When spending takes a full pool below the cap, the regeneration clock starts now; when
        // life is already below the cap, the clock keeps running from the old timestamp.
        if (this.life >= GameplayConfig.LIFE_POOL && this.life - number < GameplayConfig.LIFE_POOL) {
            this.life_timestamp = now;
        }

        this.life -= number;
        this.Save();

        // At one life or fewer it loads the NO_LIFE window inactive and calls UseGold(0), which
        // changes no gold but runs the low-gold check and saves again.
        if (this.life <= 1) {
            var window = WindowManager.Instance.Load<WindowNoLife> (WindowType.NO_LIFE);
            window.gameObject.SetActive (false);
            this.UseGold (0);
        }
        return number;
    }

    public void AddLife(int number)
    {
        // UseLife(0) stores regenerated lives first, so the added lives go on top of the current
        // count before the cap at LIFE_POOL.
        this.UseLife(0);

        this.life += number;
        if (this.life > GameplayConfig.LIFE_POOL) {
            this.life = GameplayConfig.LIFE_POOL;
        }

        this.Save();
    }

    public void FillFullLife()
    {
        this.UseLife(0);
        // Math.Max keeps a count already above LIFE_POOL instead of lowering it.
        this.life = Math.Max(this.life, GameplayConfig.LIFE_POOL);

        this.Save();
    }

    public int GetLife()
    {
        return (this.life + this.GetFilledLife());
    }

    public bool IsLifeFull()
    {
        return this.GetLife() >= GameplayConfig.LIFE_POOL;
    }

    /// <summary>
    /// Counts whole LIFE_REGEN_SPEED intervals since life_timestamp, capped so life plus the result
    /// is at most LIFE_POOL, and returns 0 at or above the pool. For example, life 3 with 4000 s
    /// elapsed gives a candidate of 4, and 3 + 4 = 7 fits, so 4.
    /// </summary>
    int GetFilledLife()
    {
        int now = Util.UnixTimestamp(DateTime.Now);
        int filled = 0;

        if (this.life >= GameplayConfig.LIFE_POOL) {
            return filled;
        }

        int filled_candidate = (now - this.life_timestamp) / GameplayConfig.LIFE_REGEN_SPEED;

        if (this.life + filled_candidate <= GameplayConfig.LIFE_POOL) {
            filled = filled_candidate;
        } else {
            filled = GameplayConfig.LIFE_POOL - this.life; 
        }

        return filled;
    }

    /// <summary>
    /// Seconds until the next life, or 0 when lives are full; with 1000 s since the timestamp, 1000
    /// % 900 = 100, so 800 is returned.
    /// </summary>
    public int GetWatingTime()
    {
        int now = Util.UnixTimestamp(DateTime.Now);

        if (this.GetLife() >= GameplayConfig.LIFE_POOL) {
            return 0;
        }

        int waiting = (now - this.life_timestamp) % GameplayConfig.LIFE_REGEN_SPEED;

        return GameplayConfig.LIFE_REGEN_SPEED - waiting;
    }

    /// <summary>
    /// Restores the defaults and saves them, empties and saves the scores, and deletes the
    /// storyboard flag. Life 0 with timestamp 0 makes the elapsed time very large, so GetLife
    /// reports a full pool.
    /// </summary>
    public void Reset()
    {
        this.level = 1;
        this.gold = 0;
        this.zoro = 0;
        this.nami = 0;
        this.sanji = 0;
        this.life = 0;
        this.life_timestamp = 0;
        this.music = 1;
        this.sound = 1;
        this.effect = 1;

        this.Save();
        this.scores.Clear();
        this.SaveScores();

        this.ClearMarkFirstPlay();
    }

    /// <summary>
    /// Zeroes the selected supporter counts without adding them back to the owned counts, and
    /// clamps the owned counts at zero.
    /// </summary>
    public void ResetSkill() {
        Debug.Log ("reset supporter");
        this.supporterZoro = 0;
        this.zoro = Math.Max(0, this.zoro);
        this.supporterNami = 0;
        this.nami = Math.Max(0, this.nami);
        this.supporterSanji = 0;
        this.sanji = Math.Max(0, this.sanji);
        this.supporterRobin = 0;
    }

    /// <summary>
    /// Adds the selected supporters back to the owned counts before zeroing them; supporterRobin is
    /// left unchanged.
    /// </summary>
    public void UnSelectSkill() {
        this.zoro += this.supporterZoro;
        this.nami += this.supporterNami;
        this.sanji += this.supporterSanji;
        this.supporterZoro = 0;
        this.supporterNami = 0;
        this.supporterSanji = 0;
    }

    /// <summary>
    /// True until MarkFirstPlay stores the showedStoryboard key; ClearMarkFirstPlay deletes the
    /// key, which makes this true again.
    /// </summary>
    public bool IsFirstPlay()
    {
        return (0 == PlayerPrefs.GetInt ("showedStoryboard", 0));
    }

	public bool IsFirstQuit() {
		return this.isFirstQuit;
	}

    public void MarkFirstPlay() {
        PlayerPrefs.SetInt ("showedStoryboard", 1);
        // Writes to disk at once, unlike Save and SaveScores.
        PlayerPrefs.Save ();
    }

    public void ClearMarkFirstPlay() {
        PlayerPrefs.DeleteKey ("showedStoryboard");
        PlayerPrefs.Save ();

    }
}

public class UserScore
{
    public int level;
    public int score;
    public int starCount;

    public UserScore () {}

    public UserScore(string level, string score, string starCount) {
        this.level = int.Parse(level);
        this.score = int.Parse(score);
        this.starCount = int.Parse(starCount);
    }

    /// <summary>
    /// Reads the first three elements of a split score line in the order level, score, stars;
    /// int.Parse throws on text that is not a number.
    /// </summary>
    public UserScore(string[] data)
    {
        this.level = int.Parse(data[0]);
        this.score = int.Parse(data[1]);
        this.starCount = int.Parse(data[2]);
    }
}

public class PlayerInfo: MonoSingleton<PlayerInfo> {
    public UserData mData = new UserData();

    public List<UserData> FriendsData = new List<UserData>();

    /// <summary>
    /// Loads the integer fields, then the score list, so mData is filled once the singleton is
    /// awake.
    /// </summary>
    void Awake()
    {

        this.mData.Load();
        this.mData.LoadScores();
    }
}

/// <summary>
/// Holds a pack's name and price, its gold amount and a count for each skill item.
/// </summary>
public class GoldPackageConfig
{
    public string name;
    public int goldAmount;
    public int zoroCount;
    public int namiCount;
    public int sanjiCount;
    public int frankyCount;
    public int nicoRobinCount;
    public float price;

    public GoldPackageConfig(string _name, float _price, int _goldAmount, int _zoro, int _nami, int _sanji, int _franky, int _nicoRobin)
    {
        name = _name;
        price = _price;
        goldAmount = _goldAmount;
        zoroCount = _zoro;
        namiCount = _nami;
        sanjiCount = _sanji;
        frankyCount = _franky;
        nicoRobinCount = _nicoRobin;
    }
}

/// <summary>
/// Holds one skill item's name, description and amount, a flag for whether it is priced in gold,
/// and both its gold and coin prices.
/// </summary>
public class SkillItemConfig
{
    public string name; // Luffy, Zoro, Nami, Sanji
    public string des; // luffy
    public int amount; // 5000, 10000 
	public bool isGold;
	public float priceGold;
	public float priceCoin; // 0.99
    public SkillItemConfig(string name, string des, int amount, bool isGold, float priceGold, float priceCoin)
    {
        this.name = name;
        this.des = des;
        this.amount = amount; // chua su dung
		this.isGold = isGold;
		this.priceGold = priceGold;
		this.priceCoin = priceCoin;
    }
}
