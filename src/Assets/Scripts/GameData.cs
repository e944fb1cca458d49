/*
 * Holds the game's shared static state. This is one persistence backend, plus the statistics,
 * session, skin and achievement services built on it. It also holds the fixed tables of
 * achievements and skins. Two IPersistentData implementations follow: an in-memory one that logs
 * every access, and one backed by Unity PlayerPrefs. Achievement progress lambdas read
 * GameData.Statistics each time they run, so they reflect the latest totals. Skins are looked up
 * by list position, and a skin's name doubles as its index and its persistence key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Advertisements;

public static class GameData {
        /// <summary>
        /// Static field initializers run in textual order, so Persistent is assigned before
        /// Statistics, Skins and Achievements receive it. Statistics loads its totals in its
        /// constructor, so placing this line below them would hand them null.
        /// </summary>
        public static IPersistentData Persistent = new PersistentDataPrefs();

    // ****  DATA CONTAINERS  ***

    public static GameStatistics Statistics = new GameStatistics(Persistent);
    /// <summary>
    /// The ad counter is kept only in memory, so it restarts at five rounds on each launch.
    /// </summary>
    public static GameSessionData SessionData = new GameSessionData();
    /// <summary>
    /// Skins stores ownership as items keyed by the skin index string, for example "12", and stores
    /// the chosen skin under "skin".
    /// </summary>
    public static Skins Skins = new Skins(Persistent);
    /// <summary>
    /// Each achievement below is built from a name, a progress lambda and a description lambda. The
    /// progress lambda divides a statistic by its target, so 1.0 or more means reached: a highest
    /// stack of 75 gives 1.5 for stack50 and 0.75 for stack100. Skin.Ach entries refer to these
    /// names. In SkinData each name must equal its list index, because lookup goes by position
    /// while IsEaster compares names.
    /// </summary>
    public static Achievements Achievements = new Achievements(Persistent);

    // All achievement/skin data storage
    public static System.Collections.Generic.List<Achievement> AchievementData =
        new System.Collections.Generic.List<Achievement>() {
        // 50/100 times watchead ad
        new Achievement("ads50", () => { return (float)(Statistics.TimesWatchedAd)/ 50; }, () => { return "Watch ads 50 times";}),
        new Achievement("ads100", () => { return (float)(Statistics.TimesWatchedAd)/ 100; }, () => { return "Watch ads 100 times";}),
        // Stack 50/100/150
        new Achievement("stack50", () => { return (float)(Statistics.HighestStack)/ 50; }, () => { return "Reach height of 50 boxes";}),
        new Achievement("stack100", () => { return (float)(Statistics.HighestStack)/ 100; }, () => { return "Reach height of 100 boxes";}),
        new Achievement("stack150", () => { return (float)(Statistics.HighestStack)/ 150; }, () => { return "Reach height of 150 boxes";}),
        // 10/100/1000 times Played
        new Achievement("games10", () => { return (float)(Statistics.TimesPlayed)/ 10; }, () => { return "Play 10 times";}),
        new Achievement("games100", () => { return (float)(Statistics.TimesPlayed)/ 100; }, () => { return "Play 100 times";}),
        new Achievement("games1000", () => { return (float)(Statistics.TimesPlayed)/ 1000; }, () => { return "Play 1000 times";}),
        // Highscore 100/200/300/500
        new Achievement("points100", () => { return (float)(Statistics.HighScore)/ 100; }, () => { return "Achieve 100 point high score";}),
        new Achievement("points200", () => { return (float)(Statistics.HighScore)/ 200; }, () => { return "Achieve 200 point high score";}),
        new Achievement("points300", () => { return (float)(Statistics.HighScore)/ 300; }, () => { return "Achieve 300 point high score";}),
        new Achievement("points500", () => { return (float)(Statistics.HighScore)/ 500; }, () => { return "Achieve 500 point high score";}),
        // 5000 jumps
        new Achievement("jumps5000", () => { return (float)(Statistics.Jumps)/ 5000; }, () => { return "Jump 5000 times";}),
        new Achievement("perfectjumps5000", () => { return (float)(Statistics.PerfectJumps)/ 5000; }, () => { return "Do perfect jump 5000 times";}),
        // Combo 20/30/40/50
        new Achievement("combo20", () => { return (float)(Statistics.BestCombo)/ 20; }, () => { return "Do perfect jump 20 times in a row";}),
        new Achievement("combo30", () => { return (float)(Statistics.BestCombo)/ 30; }, () => { return "Do perfect jump 30 times in a row";}),
        new Achievement("combo40", () => { return (float)(Statistics.BestCombo)/ 40; }, () => { return "Do perfect jump 40 times in a row";}),
        new Achievement("combo50", () => { return (float)(Statistics.BestCombo)/ 50; }, () => { return "Do perfect jump 50 times in a row";}),
        // 500 credits
        new Achievement("collect500", () => { return (float)(Statistics.LifetimeCredits)/ 500; }, () => { return "Collect 500 lifetime coins";}),
        new Achievement("collect5000", () => { return (float)(Statistics.LifetimeCredits)/ 5000; }, () => { return "Collect 5000 lifetime coins";}),
        new Achievement("collect20000", () => { return (float)(Statistics.LifetimeCredits)/ 20000; }, () => { return "Collect 20000 lifetime coins";})
    };

    // SKIN DATA
    public static System.Collections.Generic.List<Skin> SkinData =
        new System.Collections.Generic.List<Skin>() {
            new Skin.Buy("0", "c_ninja", 0),
            new Skin.Buy("1", "c_robber", 25),
            new Skin.Buy("2", "c_hero", 25),
            new Skin.Buy("3", "c_pig", 50),
            new Skin.Buy("4", "c_chicken", 50),
            new Skin.Buy("5", "c_cow", 50),
            new Skin.Buy("6", "c_orange", 100),
            new Skin.Buy("7", "c_blueberry", 100),
            new Skin.Buy("8", "c_strawberry", 100),
            new Skin.Buy("9", "c_pug", 150),
            new Skin.Buy("10", "c_wolf", 150),
            new Skin.Buy("11", "c_catinbox", 150),
            new Skin.Buy("12", "c_pudding", 200),
            new Skin.Buy("13", "c_cake", 200),
            new Skin.Buy("14", "c_sushi", 200),
            new Skin.Buy("15", "c_bear", 250),
            new Skin.Buy("16", "c_fox", 250),
            new Skin.Buy("17", "c_hedgehog", 250),
            new Skin.Buy("18", "c_tomato", 300),
            new Skin.Buy("19", "c_kiwi", 300),
            new Skin.Buy("20", "c_watermelon", 300),
            new Skin.Buy("21", "c_7", 350),
            new Skin.Buy("22", "c_8", 350),
            new Skin.Buy("23", "c_99", 350),

            // CRYPTOSKINS
            new Skin.Ach("24", "c_skull", "games10"),
            new Skin.Ach("25", "c_skeletor", "games100"),
            new Skin.Ach("26", "c_wash", "jumps5000"),
            new Skin.Ach("27", "c_clock", "perfectjumps5000"),
            new Skin.Ach("28", "c_speaker", "ads50"),
            new Skin.Ach("29", "c_tv", "ads100"),
            new Skin.Ach("30", "c_donkey", "points100"),
            new Skin.Ach("31", "c_horse", "points200"),
            new Skin.Ach("32", "c_bull", "points300"),
            new Skin.Ach("33", "c_shinobi", "combo20"),
            new Skin.Ach("34", "c_goldninja", "combo30"),
            new Skin.Ach("35", "c_geisha", "combo40"),
            new Skin.Ach("36", "c_earth", "stack50"),
            new Skin.Ach("37", "c_moon", "stack100"),
            new Skin.Ach("38", "c_mars", "stack150"),

            // NEW SKIN 2019 SPRING
            new Skin.Buy("39", "c_car", 500),
            new Skin.Buy("40", "c_truck", 500),
            new Skin.Buy("41", "c_london", 500),

            // 42-44, 48-50 easter events
            new Skin.Buy("42", "c_bunny", 100),
            new Skin.Buy("43", "c_chick", 100),
            new Skin.Buy("44", "c_witch", 100),

            // Cryptoskins 2019 spring
            new Skin.Ach("45", "c_piggybank", "collect500"),
            new Skin.Ach("46", "c_chest", "collect5000"),
            new Skin.Ach("47", "c_safe", "collect20000"),

            // Easter specials
            new Skin.Buy("48", "c_chocbunny", 100),
            new Skin.Buy("49", "c_eggchick", 100),
            new Skin.Buy("50", "c_blackcat", 100),

            // 2019 Aut-Halloween
            new Skin.Ach("51", "c_wraith", "games1000"),
            new Skin.Ach("52", "c_diablobull", "points500"),
            new Skin.Ach("53", "c_samurai", "combo50"),
        };

}

/// <summary>
/// In-memory IPersistentData that logs each operation and keeps nothing between runs. It starts
/// with 99999 credits, 1 trophy and items "1" to "100" already owned, and its Save only logs.
/// </summary>
public class PersistentDataDebug : IPersistentData {
    public PersistentDataDebug() {
        Debug.Log("Persistent Data debug create");

        // With these items pre-owned, every skin index from 1 to 100 counts as unlocked through
        // HasItem, and Skins treats skin 0 as unlocked anyway.
        for (int i = 1; i <= 100; i++) {
            debugItems.Add(""+i);
        }
    }

    /// <summary>
    /// The finalizer logs when the garbage collector reclaims the instance.
    /// </summary>
    ~PersistentDataDebug() {
        Debug.Log("Persistent Data debug destroyed");
    }

    private int credits = 99999;
    private int trophies = 1;

    private System.Collections.Generic.List<string> debugItems = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.List<string> debugAchievements = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.Dictionary<string, int> debugValues = new System.Collections.Generic.Dictionary<string, int>();

    public int Credits {
        get {
            return credits;
        }
    }

    /// <summary>
    /// There is no upper cap here, unlike the PlayerPrefs version.
    /// </summary>
    public void AddCredits(int c) {
        credits += c;
    }

    /// <summary>
    /// Fails without spending when credits are short or the item is already owned; otherwise
    /// deducts the price and records the item.
    /// </summary>
    public bool PurchaseItem(string a, int price) {
        if (credits < price || debugItems.Contains(a)) {
            return false;
        }

        Debug.Log("Purchase " + a + " (" + price + ")");

        credits -= price;
        debugItems.Add(a);
        return true;
    }

    public int Trophies {
        get {
            return trophies;
        }
    }

    public void AddTrophies(int t) {
        trophies += t;
    }

    /// <summary>
    /// Trophies act as a threshold: the count must reach price, but it is not reduced.
    /// </summary>
    public bool ObtainTrophyItem(string a, int price) {
        if (trophies < price || debugItems.Contains(a)) {
            return false;
        }

        Debug.Log("Obtain premium " + a + " (" + price + ")");
         debugItems.Add(a);
        return true;
    }

    public bool ObtainItem(string a) {
        if (debugItems.Contains(a)) {
            return false;
        }

        debugItems.Add(a);
        return true;
    }

    public bool HasItem(string a) {
        return debugItems.Contains(a);
    }

    /// <summary>
    /// Achievements live in their own list here, apart from items; a repeated name is still logged
    /// but returns false.
    /// </summary>
    public bool AddAchievement(string a) {
        Debug.Log("Set achievement: " + a);
        if (debugAchievements.Contains(a)) {
            return false;
        }

        debugAchievements.Add(a);
        return true;
    }

    public bool HasAchievement(string a) {
        return debugAchievements.Contains(a);
    }

    public void SetValue(string key, int value) {
        Debug.Log("Set value: " + key + " -> " + value);

        debugValues[key] = value;
    }

    /// <summary>
    /// A missing key reads as 0, the same default the PlayerPrefs version uses.
    /// </summary>
    public int GetValue(string key) {
        if (debugValues.ContainsKey(key)) {
            int v = debugValues[key];
            Debug.Log("Get value: " + key + " <- " + v);
            return v;
        }

        Debug.Log("Get value: " + key + " <- NOT FOUND (0)");
        return 0;
    }

    public void Save() {
        Debug.Log("Persistent debug data saved");
    }

    /// <summary>
    /// Only owned items are listed; achievements and values are left out.
    /// </summary>
    public override string ToString() {
        string data = "Items: ( ";
        foreach(string s in debugItems) {
            data += s + " ";
        }
        data += ")";

        return data;
    }
}

/// <summary>
/// Persists everything in Unity PlayerPrefs. Credits and trophies sit under "credits" and
/// "trophies", and integer values under their own names. Each owned item or achievement is a key
/// set to 1, so all of them share one key space.
/// </summary>
public class PersistentDataPrefs : IPersistentData {
    public PersistentDataPrefs() {

    }

    public int Credits {
        get {
            return PlayerPrefs.GetInt("credits", 0);
        }
    }

    /// <summary>
    /// The balance is capped at 99999: 99990 plus 20 is stored as 99999.
    /// </summary>
    public void AddCredits(int c) {
        int all = Credits + c;

        PlayerPrefs.SetInt("credits", all > 99999 ? 99999 : all);
    }

    /// <summary>
    /// Deducts the price and marks the item in one step, but only when the balance covers it and
    /// the item is not yet owned.
    /// </summary>
    public bool PurchaseItem(string a, int price) {
        if (Credits >= price && !HasItem(a)) {
            PlayerPrefs.SetInt("credits", Credits - price);
            PlayerPrefs.SetInt(a, 1);
            return true;
        }
        return false;
    }

    public int Trophies {
        get {
            return PlayerPrefs.GetInt("trophies", 0);
        }
    }

    public void AddTrophies(int t) {
        int total = Trophies + t;

        PlayerPrefs.SetInt("trophies", total > 99999 ? 99999 : total);
    }

    /// <summary>
    /// As in the debug version, the trophy balance is checked but not reduced.
    /// </summary>
    public bool ObtainTrophyItem(string a, int price) {
        if (Trophies >= price && !HasItem(a)) {
            PlayerPrefs.SetInt(a, 1);
            return true;
        }

        return false;
    }

    public bool ObtainItem(string a) {
        if (!HasItem(a)) {
            PlayerPrefs.SetInt(a, 1);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ownership is just the existence of the key; the stored value is never read.
    /// </summary>
    public bool HasItem(string a) {
        return PlayerPrefs.HasKey(a);
    }

    /// <summary>
    /// Achievements are stored exactly like items, so an achievement and an item with the same name
    /// share one key.
    /// </summary>
    public bool AddAchievement(string a) {
        return ObtainItem(a);
    }

    public bool HasAchievement(string a) {
        return HasItem(a);
    }

    public void SetValue(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    public int GetValue(string key) {
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// Flushes PlayerPrefs changes to storage; GameStatistics.Save and Skins.Select reach this
    /// through IPersistentData.
    /// </summary>
    public void Save() {
        PlayerPrefs.Save();
    }

    public override string ToString() {
        return "Prefs debug string not supported atm";
    }
}
