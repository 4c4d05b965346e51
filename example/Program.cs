// The start: does the engine's part for the game's scripts. Loads UI_Scene, then reads commands
// from standard input, one a line: click NAME, wait SECONDS, shoot, look, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("UI_Scene");
        // Run(0) still runs one frame. That frame builds the pending UI_Scene and sends Awake,
        // OnEnable and Start before the first command is read.
        EngineHost.Run(0);
        string line;
        // The loop also ends when input runs out, or when a script calls Application.Quit, which
        // sets QuitRequested.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            if (line.StartsWith("click "))
            {
                if (!Click(line.Substring(6).Trim()))
                {
                    Console.WriteLine("no active button named " + line.Substring(6).Trim());
                }
            }
            else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // Seconds become round(seconds × 60) frames, with a minimum of one. So "wait 0.5"
                // runs 30 frames, and "wait 0" or a negative number runs one. A number that fails
                // to parse falls through to the help text.
                EngineHost.Run(seconds);
            }
            else if (line == "shoot")
            {
                if (!Shoot())
                {
                    Console.WriteLine("no zombie to shoot");
                }
            }
            else if (line == "look")
            {
                Console.Write(Look());
            }
            else
            {
                Console.WriteLine("commands: click NAME, wait SECONDS, shoot, look, quit");
            }
        }
    }

    /// <summary>Clicks the topmost active, interactable button of that name, then runs a frame.</summary>
    public static bool Click(string name)
    {
        // Active() lists only objects active in the hierarchy, depth-first from the roots, each
        // parent before its children. Buttons on hidden panels never match, and LastOrDefault
        // takes the match that comes latest in that order. The name must match exactly, case
        // included.
        var button = Active().Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null && b.interactable && b.name == name);
        if (button == null)
        {
            return false;
        }
        button.onClick.Invoke();
        // This frame applies what the handler queued, such as a LoadScene, and starts any scripts
        // the handler added or enabled.
        EngineHost.Run(0);
        return true;
    }

    /// <summary>The player's hit on a shown zombie, standing in for the weapon: calls its Dead().</summary>
    public static bool Shoot()
    {
        // A zombie counts only if its object has at least one child and its BoxCollider is
        // enabled. The first such zombie in hierarchy order is the one hit.
        var zombie = Active().Select(g => g.GetComponent<ZombieAI>()).FirstOrDefault(z => z != null && z.transform.childCount > 0 && z.GetComponent<BoxCollider>().enabled);
        if (zombie == null)
        {
            return false;
        }
        zombie.Dead();
        EngineHost.Run(0);
        return true;
    }

    /// <summary>The active panels with their texts, buttons and bars.</summary>
    public static string Look()
    {
        var lines = new List<string>();
        foreach (var root in EngineHost.Roots)
        {
            Describe(root.transform, "", lines);
        }
        return string.Join("", lines.Select(l => l + Environment.NewLine));
    }

    /// <summary>
    /// Returns whether this node or something below it is worth printing. Its line is added before
    /// the children so it sits above them. The line is taken out again at index at when nothing in
    /// the subtree showed. Inactive subtrees add nothing at all.
    /// </summary>
    static bool Describe(Transform node, string indent, List<string> lines)
    {
        if (!node.gameObject.activeInHierarchy)
        {
            return false;
        }
        var text = node.GetComponent<Text>();
        var button = node.GetComponent<Button>();
        var bar = node.GetComponent<Image>();
        int at = lines.Count;
        // A line reads like "  Zoom [bar 0.50]" for an Image whose fillAmount is 0.5, or "Play
        // [button, locked]" for a button that is not interactable. Fill is printed with two
        // decimals in the invariant culture.
        lines.Add(indent + node.name + (text != null ? ": " + text.text : "") + (button != null ? (button.interactable ? " [button]" : " [button, locked]") : "") + (bar != null ? " [bar " + bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]" : ""));
        // Children of the object tagged VehiclesRepo count as shown even with no text, button or
        // bar, so the gun models appear.
        bool shown = text != null || button != null || bar != null || node.parent != null && node.parent.tag == "VehiclesRepo";
        for (int i = 0; i < node.childCount; i++)
        {
            shown |= Describe(node.GetChild(i), indent + "  ", lines);
        }
        if (!shown)
        {
            lines.RemoveAt(at);
        }
        return shown;
    }

    static IEnumerable<GameObject> Active()
    {
        // The list is built once, so later changes to the hierarchy do not alter a result already
        // taken.
        return EngineHost.Roots.SelectMany(Tree).Where(g => g.activeInHierarchy).ToList();
    }

    static IEnumerable<GameObject> Tree(GameObject node)
    {
        // Pre-order walk: the node first, then each child's subtree in child order.
        return new[] { node }.Concat(Enumerable.Range(0, node.transform.childCount).SelectMany(i => Tree(node.transform.GetChild(i).gameObject)));
    }
}
