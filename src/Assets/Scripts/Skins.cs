/// <summary>
/// Maps skin indices to ownership and selection in IPersistentData, using the index string as the
/// item key, and skin 0 is always owned. Unlock spends the price for Buy skins or just records Ach
/// skins. Select stores and saves "skin" only for owned skins, Current reads 0 when unset, and Data
/// returns an "error" skin past the table's end.
/// </summary>
public class Skins {
    private IPersistentData data;

    public Skins(IPersistentData data) {
        this.data = data;
    }

    public bool Unlocked(int s) {
        if (s == 0) {
            return true;
        }
        return data.HasItem(s.ToString());
    }

    public void Unlock(int s) {
        if (Data(s) is Skin.Buy) {
            data.PurchaseItem(s.ToString(), Data(s).Price);
        }
        else if (Data(s) is Skin.Ach) {
            data.ObtainItem(s.ToString());
        }
    }

    public  bool Select(int s) {
        if (Unlocked(s)) {
            data.SetValue("skin", s);
            data.Save();
            return true;
        }
        return false;
    }

    public int Current() {
        return data.GetValue("skin");
    }

    public Skin Data(int s) {
        if (s < GameData.SkinData.Count) {
            return GameData.SkinData[s];
        }
        else {
            return new Skin("error", "error");
        }
    }
}
