/*
 * Turns typed lines into game input and text replies. Execute splits a line on whitespace and Run
 * picks the command by its first word in any case. The argument helpers throw BadCommand, which
 * Execute turns into a reply. After any command, a bad one included, Host.Run advances StepSeconds
 * more. Buttons and trigger targets are found by name through Find, a depth-first walk over
 * Host.Roots that skips inactive subtrees, while card cells go through the Stage found in the
 * scene. Show and Board render the scene tree and the board as text.
 */
using System;
using System.Globalization;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands, one a line; the program and the tests drive the game through them.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Every non-empty line advances this much after its own command, so "wait 2" moves the game on
    /// 2.5 seconds in all.
    /// </summary>
    public const float StepSeconds = 0.5f;

    /// <summary>
    /// Runs one command, then half a second of frames; returns what the command has to say
    /// (empty for most).
    /// </summary>
    public static string Execute(string line)
    {
        // A null separator array splits on any whitespace and RemoveEmptyEntries drops the runs of
        // it, so "  press   Go " gives ["press", "Go"].
        string[] args = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line returns before Host.Run, so it advances no frames at all.
        if (args.Length == 0)
        {
            return string.Empty;
        }

        string result;
        try
        {
            result = Run(args);
        }
        catch (BadCommand)
        {
            // Only missing or unparsable arguments end up here; the reply repeats the whole line
            // as it was typed.
            result = "bad command: " + line;
        }

        // This also runs after a bad or unknown command, and after "quit", which does nothing
        // here.
        Host.Run(StepSeconds);
        return result;
    }

    static string Run(string[] args)
    {
        // Only the command word is lowercased; names passed on keep their case, though Matches
        // compares them ignoring case.
        switch (args[0].ToLowerInvariant())
        {
            case "seed":
                Host.Seed(Int(args, 1));
                return string.Empty;
            case "wait":
                Host.Run(Float(args, 1));
                return string.Empty;
            case "tap":
                // The tap goes to position (0, 0); the command reads no arguments.
                Host.Tap(Vector2.zero);
                return string.Empty;
            case "key":
                KeyCode code;
                // With ignoreCase true, "space" parses as KeyCode.Space; only a key-up is sent,
                // with no key-down before it.
                if (!Enum.TryParse(Arg(args, 1), true, out code))
                {
                    // Arg has already checked that args[1] exists, so reading it directly here
                    // cannot go out of range.
                    return "no key " + args[1];
                }
                Host.KeyUp(code);
                return string.Empty;
            case "press":
                return Press(Arg(args, 1));
            case "hold":
                // Four or more words mean "hold row col seconds" on a card, such as "hold 1 2
                // 0.5"; fewer mean "hold Name seconds". A name in the four-word form fails Int and
                // becomes a bad command.
                if (args.Length >= 4)
                {
                    return HoldCard(Int(args, 1), Int(args, 2), Float(args, 3));
                }
                return Hold(Arg(args, 1), Float(args, 2));
            case "swipe":
                return Swipe(Arg(args, 1), Float(args, 2));
            case "click":
                return Click(Int(args, 1), Int(args, 2));
            case "show":
                return Show();
            case "board":
                return Board();
            case "quit":
                // "QUIT" or "quit now" reach this case, because Program stops only on an exact
                // lowercase "quit"; here the word is accepted and does nothing.
                return string.Empty;
        }
        return "unknown command: " + args[0];
    }

    /// <summary>
    /// Clicks the active button of that name ("Parent/Name" picks among same-named ones); a button
    /// that also has pointer handlers gets them first, as a real tap would.
    /// </summary>
    static string Press(string name)
    {
        GameObject obj = Find(name, IsButton);
        if (obj == null)
        {
            return "no button " + name;
        }

        // Both pointer events use position (0, 0), and no frames run between them or before the
        // click.
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            Host.PointerDown(obj, Vector2.zero);
            Host.PointerUp(obj, Vector2.zero);
        }

        // A false return from Host.Click is reported as not interactable, though the pointer
        // events above have already been sent.
        if (!Host.Click(obj))
        {
            return name + " is not interactable";
        }
        return string.Empty;
    }

    static string Hold(string name, float seconds)
    {
        // Hold and Swipe accept only objects with an EventTrigger, so a plain Button of that name
        // is passed over.
        GameObject obj = Find(name, HasTrigger);
        if (obj == null)
        {
            return "nothing to hold named " + name;
        }
        HoldObject(obj, seconds);
        return string.Empty;
    }

    static string HoldCard(int row, int col, float seconds)
    {
        GameObject button = CardButton(row, col);
        if (button == null)
        {
            return string.Format("no card at {0} {1}", row, col);
        }
        HoldObject(button, seconds);
        return string.Empty;
    }

    /// <summary>
    /// Frames run for the given seconds between pointer down and up, so a handler that measures the
    /// press sees its length; Execute's StepSeconds run follows the release.
    /// </summary>
    static void HoldObject(GameObject obj, float seconds)
    {
        Host.PointerDown(obj, Vector2.zero);
        Host.Run(seconds);
        Host.PointerUp(obj, Vector2.zero);
    }

    static string Swipe(string name, float dx)
    {
        GameObject obj = Find(name, HasTrigger);
        if (obj == null)
        {
            return "nothing to swipe named " + name;
        }
        // Down and up are sent with no frames in between, and only the release carries the offset,
        // so "swipe Card -300" releases at (-300, 0).
        Host.PointerDown(obj, Vector2.zero);
        Host.PointerUp(obj, new Vector2(dx, 0));
        return string.Empty;
    }

    static string Click(int row, int col)
    {
        GameObject button = CardButton(row, col);
        if (button == null)
        {
            return string.Format("no card at {0} {1}", row, col);
        }
        if (!Host.Click(button))
        {
            return string.Format("card at {0} {1} is not interactable", row, col);
        }
        return string.Empty;
    }

    /// <summary>
    /// The Button part of the card in that cell, or null.
    /// </summary>
    static GameObject CardButton(int row, int col)
    {
        ICard card = GetCard(row, col);
        if (card == null)
        {
            return null;
        }
        // The search stays inside the card's own object, looking for an active child named
        // "Button" that has a Button, the child the card prefab is built with.
        return FindIn(card.GameObject, "Button", IsButton);
    }

    static ICard GetCard(int row, int col)
    {
        // Stage is looked up again on every call, so a scene change needs no reset here; a missing
        // Stage or Cards gives null, which callers report as no card.
        Stage stage = UnityEngine.Object.FindObjectOfType<Stage>();
        if (stage == null || stage.Cards == null)
        {
            return null;
        }
        return stage.Cards.GetCard(new CellIndex(row, col));
    }

    /// <summary>
    /// What is on screen: each active object with its text, sprite and button state, indented by
    /// its depth.
    /// </summary>
    static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Host.Roots)
        {
            ShowObject(sb, root, 0);
        }
        // TrimEnd drops the final newline; when nothing is active the reply is empty.
        return sb.ToString().TrimEnd();
    }

    static void ShowObject(StringBuilder sb, GameObject obj, int depth)
    {
        // An inactive object hides its whole subtree, so hidden dialogs are left out together with
        // all their children.
        if (!obj.activeSelf)
        {
            return;
        }

        // Two spaces per level of depth, so a grandchild of a root is indented four.
        sb.Append(' ', depth * 2).Append(obj.name);
        Text text = obj.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            // Line breaks inside the text are written as a backslash and n, so each object stays
            // on a single line.
            sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        }
        Image image = obj.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            sb.Append(" [").Append(image.sprite.name).Append(']');
        }
        Button button = obj.GetComponent<Button>();
        if (button != null)
        {
            sb.Append(button.interactable ? " (on)" : " (off)");
        }
        sb.Append('\n');

        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            ShowObject(sb, obj.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    /// <summary>
    /// The stage's numbers, then each cell's card, top row first (row grows upward).
    /// </summary>
    static string Board()
    {
        Stage stage = UnityEngine.Object.FindObjectOfType<Stage>();
        if (stage == null || stage.Cards == null)
        {
            return "no board";
        }

        StringBuilder sb = new StringBuilder();
        StageProps props = stage.Props;
        sb.AppendFormat("Level {0} Turn {1} StageTurn {2} Exp {3} Gold {4}\n",
            props.Level, props.Turn, props.StageTurn, props.Exp, props.Gold);

        CellCount count = stage.Cards.Count;
        // Rows run from count.row - 1 down to 0 so the top row prints first; with 4 rows the order
        // is 3, 2, 1, 0, and each cell gets a line of "r,c" then the card or "-".
        for (int r = count.row - 1; r >= 0; --r)
        {
            for (int c = 0; c < count.col; ++c)
            {
                ICard card = stage.Cards.GetCard(new CellIndex(r, c));
                sb.AppendFormat("{0},{1} ", r, c);
                sb.Append(card == null ? "-" : Describe(card));
                sb.Append('\n');
            }
        }
        return sb.ToString().TrimEnd();
    }

    static string Describe(ICard card)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(card.Type).Append(' ').Append(card.State);
        // HP appears only for cards with a positive maximum, so a card whose HP stayed at its
        // initial 0 prints none.
        if (card.HP.Total.max > 0)
        {
            sb.Append(" HP ").Append(card.HP.Total.value).Append('/').Append(card.HP.Total.max);
        }
        Stat(sb, "Damage", card.Damage);
        Stat(sb, "Armor", card.Armor);
        Stat(sb, "Block", card.Block);
        Stat(sb, "Exp", card.Exp);
        Stat(sb, "Gold", card.Gold);
        IBuff poison = card.GetBuff(eBuffType.Poison);
        if (poison != null)
        {
            sb.Append(" Poison ").Append(poison.RemainDuration);
        }
        GameObject button = FindIn(card.GameObject, "Button", IsButton);
        // Only a disabled card button is marked; an enabled one, or a card with no Button child,
        // adds nothing.
        if (button != null && !button.GetComponent<Button>().interactable)
        {
            sb.Append(" (off)");
        }
        return sb.ToString();
    }

    static void Stat(StringBuilder sb, string name, CardStat stat)
    {
        // Null stats and zero totals are left out, so a card with Damage 3 and Armor 0 shows only
        // " Damage 3".
        if (stat != null && stat.Total.value != 0)
        {
            sb.Append(' ').Append(name).Append(' ').Append(stat.Total.value);
        }
    }

    // --- finding objects ---

    /// <summary>
    /// The first active scene object with that name (or ending in that "Parent/Name" path) that
    /// passes the check.
    /// </summary>
    static GameObject Find(string name, Func<GameObject, bool> has)
    {
        // Roots are tried in order and the first hit wins, so among same-named matches the earlier
        // root, then the earlier child, is chosen; a "Parent/Name" path narrows the choice.
        foreach (GameObject root in Host.Roots)
        {
            GameObject found = FindIn(root, name, has);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static GameObject FindIn(GameObject obj, string name, Func<GameObject, bool> has)
    {
        if (!obj.activeSelf)
        {
            return null;
        }
        // A matching object is returned before its children are searched, so a parent wins over a
        // same-named descendant.
        if (Matches(obj, name) && has(obj))
        {
            return obj;
        }
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            GameObject found = FindIn(obj.transform.GetChild(i).gameObject, name, has);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static bool IsButton(GameObject obj)
    {
        return obj.GetComponent<Button>() != null;
    }

    static bool HasTrigger(GameObject obj)
    {
        return obj.GetComponent<EventTrigger>() != null;
    }

    static bool Matches(GameObject obj, string path)
    {
        // Names are checked from the last part upward through the parents: "MainDialog/Yes"
        // matches an object named Yes whose parent is MainDialog, whatever lies above, and fails
        // when the path is longer than the object's chain of parents.
        string[] names = path.Split('/');
        Transform t = obj.transform;
        for (int i = names.Length - 1; i >= 0; --i)
        {
            if (t == null || !string.Equals(t.gameObject.name, names[i], StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    // --- arguments ---

    class BadCommand : Exception
    {
    }

    static string Arg(string[] args, int index)
    {
        // A missing argument throws BadCommand, which Execute catches, so the error never reaches
        // Program's own handler.
        if (args.Length <= index)
        {
            throw new BadCommand();
        }
        return args[index];
    }

    static int Int(string[] args, int index)
    {
        int value;
        // Integer style allows a sign and surrounding spaces but no decimal point, so "2.0" as a
        // row is a bad command.
        if (!int.TryParse(Arg(args, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            throw new BadCommand();
        }
        return value;
    }

    static float Float(string[] args, int index)
    {
        float value;
        // InvariantCulture makes "0.5" parse with a dot whatever the machine's locale, and a comma
        // form is rejected.
        if (!float.TryParse(Arg(args, index), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            throw new BadCommand();
        }
        return value;
    }
}
