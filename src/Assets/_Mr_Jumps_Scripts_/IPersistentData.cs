/*
 * Declares the player-data contract: credit and trophy balances with add calls, items obtained by
 * name with or without a price, named integer values, achievements by name, and a save call.
 */
using UnityEngine;


public delegate float ProgressDelegate();
public delegate string DescriptionDelegate();


public interface IPersistentData
{
    int Credits { get; }
    void AddCredits(int c);
    bool PurchaseItem(string a,int price);

    int Trophies { get; }
    void AddTrophies(int t);

    bool ObtainTrophyItem(string a,int price);
    bool ObtainItem(string a);
    bool HasItem(string a);

    void SetValue(string key, int value);
    int GetValue(string key);

    bool AddAchievement(string a);
    bool HasAchievement(string a);

    void Save();

    string ToString();
}

