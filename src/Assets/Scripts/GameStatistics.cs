/*
 * Tracks one round's counters in RoundData, and lifetime totals loaded from and saved to
 * IPersistentData. Gameplay updates Round during play. EndRound then folds the round into the
 * totals, credits the wallet, saves, and starts a fresh RoundData. Credits are not cached here but
 * read live from the backend.
 */
using UnityEngine;
using System.Collections;

public class GameStatistics {
    private IPersistentData data;

    // SINGLE SESSION DATA

    public class RoundData {
        private int combo;

        public RoundData() {
            Score = 0;
            Jumps = 0;
            PerfectJumps = 0;
            Combo = 0;
            BestCombo = 0;
            Credits = 0;
        }

        public int Score { get; set; }
        public int Jumps { get; set; }
        public int PerfectJumps { get; set; }
        public int Stack { get; set; }

        public int Credits { get; set; }

        /// <summary>
        /// Raising Combo also raises BestCombo, so resetting Combo to 0 after a miss keeps the
        /// round's best: combos of 7 then 3 leave BestCombo at 7.
        /// </summary>
        public int Combo {
            get {
                return combo;
            }
            set {
                combo = value;
                if (combo > BestCombo) {
                    BestCombo = combo;
                }
            }
        }

        public int BestCombo { get; private set; }
    }
    /// <summary>
    /// Replaced by a new instance at the end of each round, so a reference taken before EndRound
    /// keeps the finished round's numbers.
    /// </summary>
    private RoundData round = new RoundData();

    // PERSISTENT DATA
    private int highScore;
    private int lifetimeCredits;
    private int lifetimeJumps;
    private int lifetimePerfects;
    private int lifetimeBestCombo;
    private int timesPlayed;
    private int timesWatchedAd;
    private int highestStack;

    /// <summary>
    /// Totals load immediately, so the backend must be ready when this is constructed.
    /// </summary>
    public GameStatistics(IPersistentData dataApi) {
        data = dataApi;
        Load();
    }

    public RoundData Round {
        get {
            return round;
        }
    }

    /// <summary>
    /// Load and Save must use the same key strings; a missing key reads as 0, so a fresh install
    /// starts from zero.
    /// </summary>
    public void Load() {
        HighScore = data.GetValue("highscore");
        Jumps = data.GetValue("jumps");
        LifetimeCredits = data.GetValue("lifetimeCredits");
        PerfectJumps = data.GetValue("perfectJumps");
        BestCombo = data.GetValue("bestCombo");
        TimesPlayed = data.GetValue("timesPlayed");
        TimesWatchedAd = data.GetValue("timesWatchedAd");
        HighestStack = data.GetValue("highestStack");
    }

    public void Save() {
        data.SetValue("highscore", HighScore);
        data.SetValue("jumps", Jumps);
        data.SetValue("perfectJumps", PerfectJumps);
        data.SetValue("bestCombo", BestCombo);
        data.SetValue("timesPlayed", TimesPlayed);
        data.SetValue("timesWatchedAd", TimesWatchedAd);
        data.SetValue("lifetimeCredits", LifetimeCredits);
        data.SetValue("highestStack", HighestStack);

        data.Save();
        }


    public int HighScore {
        get {
            return highScore;
        }
        private set {
            highScore = value;
        }
    }

    public int LifetimeCredits {
        get {
            return lifetimeCredits;
        }
        private set {
            lifetimeCredits = value;
        }
    }

    /// <summary>
    /// Reads the wallet straight from the backend. Round credits join it only in EndRound, which is
    /// why MenuCoinUpdate adds Round.Credits to show the live total.
    /// </summary>
    public int Credits {
        get {
            return data.Credits;
        }
    }

    public int Jumps {
        get {
            return lifetimeJumps;
        }
        private set {
            lifetimeJumps = value;
        }
    }

    public int PerfectJumps {
        get {
            return lifetimePerfects;
        }
        private set {
            lifetimePerfects = value;
        }
    }

    public int BestCombo {
        get {
            return lifetimeBestCombo;
        }
        set {
            lifetimeBestCombo = value;
        }
    }

    public int TimesPlayed {
        get {
            return timesPlayed;
        }
        private set {
            timesPlayed = value;
        }
    }

    public int TimesWatchedAd {
        get {
            return timesWatchedAd;
        }
        set {
            timesWatchedAd = value;
        }
    }

    public int HighestStack {
        get {
            return highestStack;
        }
        set {
            highestStack = value;
        }
    }

    /// <summary>
    /// Maxima are replaced only when beaten, and counters are summed: a high score of 120 and a
    /// round score of 150 store 150. Credits go to both the lifetime count and the wallet before
    /// Save, so the backend's Save flushes both.
    /// </summary>
    public void EndRound() {
        if (Round.Score > HighScore) {
            HighScore = Round.Score;
        }

        if (Round.BestCombo > BestCombo) {
            BestCombo = Round.BestCombo;
        }

        if (Round.Stack > HighestStack) {
            HighestStack = Round.Stack;
        }

        Jumps += Round.Jumps;
        PerfectJumps += Round.PerfectJumps;
        TimesPlayed++;
        LifetimeCredits += Round.Credits;
        data.AddCredits(round.Credits);

        Save();

        round = new RoundData();
    }
}
