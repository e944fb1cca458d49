using UnityEngine;

public delegate float ProgressDelegate();
public delegate string DescriptionDelegate();

public class Achievement
{
    private string name;
    private ProgressDelegate progress;
    private DescriptionDelegate desc;

    public Achievement(string n, ProgressDelegate p, DescriptionDelegate d) {
        name = n;
        progress = p;
        desc = d;
    }

    public string Name {
        get { return name; }
    }

    public ProgressDelegate Progress {
        get { return progress; }
    }
    public DescriptionDelegate Description {
        get { return desc; }
    }
}
