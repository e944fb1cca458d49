/*
 * Holds an achievement's name together with the delegates that report its progress and its
 * description; all three are set only by the constructor.
 */
using UnityEngine;

public class Achievement {
	protected ProgressDelegate progress;
	protected DescriptionDelegate desc;
	protected string name = "Not implemented";

	public Achievement(string name, ProgressDelegate progress, DescriptionDelegate desc) {
		this.name = name;
		this.progress = progress;
		this.desc = desc;
	}

	public string Name { get { return name; } }
	public ProgressDelegate Progress { get { return progress; } }
	public DescriptionDelegate Desc { get { return desc; } }
}
