/*
 * Finds an achievement definition in GameData.AchievementData by name; an unknown name yields a
 * placeholder called "error" whose progress is always 0.
 */
using UnityEngine;

public class Achievements {
    private IPersistentData data;
    public Achievements(IPersistentData data) {
        this.data = data;
    }

    public Achievement Data(string s) {
        foreach(Achievement a in GameData.AchievementData) {
            if (a.Name == s) {
                return a;
            }
        }

        return new Achievement("error", () => { return 0f; }, () => { return "";});

    }
}
