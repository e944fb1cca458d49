/// <summary>
/// Describes a selectable skin: a name that equals its index in GameData's table, a texture name, a
/// price (-1 unless bought with credits) and an achievement name (empty unless earned). The base
/// class is never available. Buy becomes available once the persistent credit balance reaches its
/// price. Ach becomes available once its achievement's progress reaches 1.0, so an unknown
/// achievement name, which yields the 0-progress placeholder, never unlocks. IsEaster matches six
/// fixed names.
/// </summary>
public class Skin {
    protected string name = "Not implemented";
    protected string texture = "texture_error";
    protected int price = -1;
    protected string achievement = "";

    public Skin(string name, string tex) {
        this.name = name;
        this.texture = tex;
    }

    public string Name {
        get { return name; }
    }

    public string Texture {
        get { return texture; }
    }

    public int Price {
        get { return price; }
    }

    public string Achievement {
        get { return achievement; }
    }

    public virtual bool IsAvailable() {
        return false;
    }

    public virtual void Unlock() {

    }

    public virtual bool IsAchievement() {
        return false;
    }

    public bool IsEaster() {
        return name == "42" || name == "43" || name == "44" || name == "48" || name == "49" || name == "50";
    }

    public class Buy : Skin {
        public Buy(string name, string tex, int price) :  base(name, tex) {
            this.price = price;
        }

        public override bool IsAvailable() {
            return GameData.Persistent.Credits >= price;
        }
    }

    public class Ach : Skin {
        public Ach(string name, string tex, string ach) :  base (name, tex) {
            achievement = ach;
        }

        public override bool IsAvailable() {
            return GameData.Achievements.Data(achievement).Progress() >= 1.0f;
        }

        public override bool IsAchievement() {
            return true;
        }
    }
}
