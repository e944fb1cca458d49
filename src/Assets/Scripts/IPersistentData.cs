using UnityEngine;

public interface IPersistentData {
    int Credits { get; }
    void AddCredits(int c);
    bool PurchaseItem(string a, int price);

    int Trophies { get; }
    void AddTrophies(int t);
    bool ObtainTrophyItem(string a, int price);

    bool ObtainItem(string a);
    bool HasItem(string a);

    void SetValue(string key, int value);
    int GetValue(string key);

    void Save();

    string ToString();
}
