using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. It registers the scene builders, opens scene 0 and
/// reads one command a line from standard input until the input ends (the player closes the game)
/// or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Init();
        Scenes.Register();
        try
        {
            Host.LoadScene(0);
            string line;
            while (!Host.HasQuit && (line = Console.ReadLine()) != null)
            {
                string output = Run(line);
                if (output != null) Console.Write(output);
            }
            if (!Host.HasQuit) Application.Quit();
        }
        catch (Host.QuitException) { }
    }

    /// <summary>Runs one command; returns what it prints, if anything.</summary>
    public static string Run(string line)
    {
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return null;
        string arg = parts.Length > 1 ? parts[1].Trim() : null;
        switch (parts[0])
        {
            case "tap":
                if (arg == null) Host.Tap();
                else
                {
                    GameObject target = GameObject.Find(arg);
                    if (target == null) return "no object " + arg + "\n";
                    Host.Tap(ScreenPoint(target));
                }
                return null;
            case "press":
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == arg);
                if (button == null) return "no button " + arg + "\n";
                if (!button.IsInteractable()) return "button " + arg + " is not interactable\n";
                // As Unity's event system: an exception in a click handler is logged and the game goes on.
                try { button.onClick.Invoke(); }
                catch (Exception e) when (!(e is Host.QuitException) && !Host.ThrowErrors) { Debug.LogException(e); }
                Host.Step();
                return null;
            case "key":
                Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                return null;
            case "wait":
                Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return null;
            case "pause":
                // The player leaves for another app for SECONDS of real time (the save's clock is the real one) and comes back.
                Host.Pause(true);
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(arg, CultureInfo.InvariantCulture)));
                Host.Pause(false);
                Host.Step();
                return null;
            case "load":
                int index = int.Parse(arg);
                // A level scene is played as if chosen on the map (targetLvl) and started with Play (actualPlayingLvl).
                if (index >= 3 && index < 3 + Scenes.Levels) SavingScript.instance.targetLvl = SavingScript.instance.actualPlayingLvl = index - 3;
                Host.LoadScene(index);
                Host.Step();
                return null;
            case "event":
                // An animation event: the clip on object NAME calls METHOD on its scripts.
                string[] ev = (arg ?? "").Split(' ');
                GameObject owner = ev.Length == 2 ? GameObject.Find(ev[0]) : null;
                if (owner == null) return "no object " + ev[0] + "\n";
                owner.SendMessage(ev[1]);
                Host.Step();
                return null;
            case "show":
                return Show();
            default:
                return "unknown command " + parts[0] + "\n";
        }
    }

    /// <summary>The "screen": the scene's build index and each active text with its value, leaving out those a CanvasGroup fades out.</summary>
    public static string Show()
    {
        string s = "scene " + Host.ActiveScene + "\n";
        foreach (TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(Visible))
            s += "  " + t.name + ": " + t.text + "\n";
        return s;
    }

    // A text inside a window that is faded out (CanvasGroup alpha 0) is not on the screen.
    static bool Visible(Graphic g) => g.GetComponentsInParent<CanvasGroup>().All(group => group.alpha > 0f);

    /// <summary>Where a touch hits the object: the centre of its rectangle on the screen, else of the object as the camera sees it.</summary>
    public static Vector2 ScreenPoint(GameObject target)
    {
        if (target.transform is RectTransform rt) return rt.ScreenRect.center;
        Camera cam = Camera.main;
        return cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
    }
}
