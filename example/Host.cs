/*
 * Plays the game without a display: the constructor resets the engine, registers and loads the
 * scene and steps two frames, and Run turns each command into input flags, a swipe or a button
 * callback, steps frames and returns Screen's description of what is live. A command sets static
 * fields of Input before a Frame, and Frame clears them after the step, so a key or press is seen
 * for one frame. Callbacks passed into Frame run inside the step, after Start and before Update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part of Unity: it loads the scene, steps frames at 60 a second, turns typed commands into input
// and tells what the screen would show.
public class Host
{
    public const float FrameTime = 1 / 60f;

    public Host()
    {
        Engine.Reset();
        Engine.AddScene(Scene.Name, Scene.Build);
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scene.Name);
        // Step loads a pending scene only at its end and calls Start at the beginning of the next
        // step, so the second frame is the first in which the new scene's behaviours start and
        // update.
        Frame();
        Frame();
    }

    public static void Frame(Action events = null)
    {
        Engine.Step(FrameTime, events);
        Input.anyKeyDown = Input.mouseDown = Input.mouseUp = false;
        Input.keyUp = KeyCode.None;
        // A held mouse becomes a release one frame later: tap sets mouseHeld, its first Frame sees
        // it down and held, and this turns it into mouseUp for the second Frame.
        if (Input.mouseHeld) { Input.mouseHeld = false; Input.mouseUp = true; }
    }

    public static void Wait(float seconds)
    {
        // Rounded to whole frames: 0.5 seconds steps 30 frames, and 0.005 seconds rounds to 0 and
        // steps none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
    }

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    // Each button: the object that must show for it to be pressed, and what Unity's button would call.
    static readonly Dictionary<string, (string shows, Action click)> buttons = new Dictionary<string, (string, Action)>
    {
        ["start"] = ("MenuButtons", () => Find<MenuController>().StartGame()),
        ["store"] = ("MenuButtons", () => Find<MenuController>().ToggleStore()),
        ["rate"] = ("MenuButtons", () => Find<MenuController>().RateUs()),
        ["retry"] = ("Retry", () => Find<MenuController>().Retry()),
        ["skip"] = ("Retry", () => Find<MenuController>().Skip()),
        ["music"] = ("OptionsPage", () => Find<MenuController>().ToggleMusic()),
        ["sound"] = ("OptionsPage", () => Find<MenuController>().ToggleSound()),
        ["unlock"] = ("RequirementWindow", () => Find<RequirementWindow>().Unlock()),
    };

    // Runs one command and returns the screen after it.
    public string Run(string line)
    {
        // Splits on spaces and drops empty entries, so repeated spaces do no harm; a blank line
        // steps nothing and only reports the screen.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Screen();
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // True only when exactly count arguments follow and all parse as invariant-culture
        // numbers; "wait", "wait 1 2" or "wait x" get the unknown-command reply.
        bool Numbers(int count) => words.Length == count + 1 && words.Skip(1).All(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
        switch (words[0])
        {
            case "wait" when Numbers(1):
                Wait(Number(1));
                break;
            case "tap":
                Input.anyKeyDown = Input.mouseDown = Input.mouseHeld = true;
                Frame();
                Frame();
                break;
            case "back":
                Input.keyUp = KeyCode.Escape;
                Frame();
                break;
            case "drag" when Numbers(2):
                Drag(new Vector2(Number(1), Number(2)));
                break;
            case "press" when words.Length == 3 && words[1] == "character":
                // GameObject.Find sees only live objects, so the preview is found only while it
                // and its page are active; a miss steps no frame.
                var preview = GameObject.Find("Character" + words[2]);
                if (preview == null) return "character " + words[2] + " is not on screen\n";
                Frame(preview.GetComponent<CharacterPicker>().CharacterClicked);
                break;
            case "press" when words.Length == 2 && buttons.ContainsKey(words[1]):
                if (GameObject.Find(buttons[words[1]].shows) == null) return "button " + words[1] + " is not on screen\n";
                Frame(buttons[words[1]].click);
                break;
            default:
                return "unknown command: " + line.Trim() + "\n";
        }
        return Screen();
    }

    // A swipe over five frames with the mouse held, through the store's carousel when it shows, else the menu's drag handlers.
    static void Drag(Vector2 total)
    {
        // Each of the five frames carries a fifth of the total, so "drag -500 0" moves -100 a
        // frame.
        var data = new PointerEventData { delta = total * 0.2f };
        var snap = Find<Snap>();
        // Snap is found only while its object is live, as in the open store; MenuDrag is used only
        // when it is not.
        var drag = snap ? null : Find<MenuDrag>();
        for (int i = 0; i < 5; i++)
        {
            Input.mouseHeld = true;
            Input.mouseDown = Input.anyKeyDown = i == 0;
            Frame(() =>
            {
                // The lambda runs within this Frame call, so it reads the current i.
                if (i == 0) { drag?.OnBeginDrag(data); snap?.OnBeginDrag(data); }
                drag?.OnDrag(data);
                if (snap) snap.scrollRect.content.anchoredPosition += new Vector2(data.delta.x, 0);
            });
        }
        // A sixth frame ends the drag, and Frame turns the last held frame into a release here.
        Frame(() => { drag?.OnEndDrag(data); snap?.OnEndDrag(data); });
    }

    static readonly string[] panels = { "MenuButtons", "GameCanvas", "Retry", "Store", "RequirementWindow", "NewAchievement" };

    public static string Screen()
    {
        var lines = new List<string>();
        var texts = UnityEngine.Object.FindObjectsOfType<Text>()
            .Where(t => t.enabled && t.color.a > 0 && t.text != "" && t.GetComponentInParent<CharacterLook>() == null);
        lines.Add("texts: " + string.Join(" | ", texts.Select(t => t.name + " \"" + t.text + "\"")));
        lines.Add("shows: " + string.Join(", ", panels.Where(p => GameObject.Find(p) != null)));
        var page = Find<MenuPageSwitch>();
        var player = GameObject.FindWithTag("Player");
        var skin = player.GetComponentInChildren<MeshRenderer>().material.GetTexture("_MainTex");
        var music = GameObject.Find("MusicHandler").GetComponent<AudioSource>();
        lines.Add($"page: {page.Page} | player: height {player.transform.position.y:0.00}, skin {skin?.name} | music: {music.clip.name} {(music.enabled ? "on" : "off")}");
        if (page.Page == MenuPageSwitch.Pages.CHARACTER)
            lines.Add("characters: " + string.Join(" ", GameObject.Find("CharacterList").GetComponentsInChildren<CharacterBuy>().Select(Describe)));
        foreach (var box in GameObject.FindGameObjectsWithTag("box"))
            lines.Add("box in flight at " + box.transform.position);
        return string.Join("\n", lines) + "\n";
    }

    static string Describe(CharacterBuy buy)
    {
        string shown = buy.GetComponentInChildren<Text>()?.text ?? "";
        var bar = buy.achPanel.activeSelf ? buy.achPanel.GetComponent<Slider>() : null;
        // Substring(9) drops the nine letters of "Character", so Character4 gives "4". A visible
        // achievement bar prints its value as a percent (0.5 gives 4:50%); otherwise the first
        // text below is shown, or "owned" when that is empty.
        return buy.name.Substring(9) + ":" + (bar != null ? $"{bar.value:0%}" : shown != "" ? shown : "owned");
    }

    public static void Quit() { Engine.Quit(); }
}
