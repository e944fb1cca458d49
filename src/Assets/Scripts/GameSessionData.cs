/*
 * Decides when a forced ad plays. Each round without a watched ad counts down from five, and the
 * fifth such round returns true and restarts the count. Watching an ad resets it.
 */
using UnityEngine;

public class GameSessionData {
    private int roundsPerAd = 5;
    private int roundsUntilAd;

    public GameSessionData() {
        roundsUntilAd = roundsPerAd;
    }

    public bool ShowForcedAd(bool adWatched) {

        if (adWatched) {
            roundsUntilAd = roundsPerAd;
            return false;
        } else {
            roundsUntilAd--;

            if (roundsUntilAd <= 0) {
                roundsUntilAd = roundsPerAd;
                return true;
            }
        }

        return false;

    }
}
