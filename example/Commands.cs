/*
 * Parses one typed line into a command word and arguments, acts on the live scene objects and
 * returns text to print or an empty string. Run dispatches on the first word. Tap and Type look
 * objects up by name, and Room writes a Photon room property. Show walks Engine.Objects to list
 * each active Text with its hierarchy path and each open PopUp. Usage mistakes come back as
 * messages, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The commands a user types: tap, type, wait, room, show.
public static class Commands
{
    public static string Run(string line)
    {
        // Splits on single spaces only, so two spaces in a row yield an empty word. A blank line
        // leaves words[0] empty and falls to the "" case.
        string[] words = line.Trim().Split(' ');
        switch (words[0])
        {
            case "tap":
                // Arguments after the method name are passed on as strings. With exactly three
                // words the slice words[3..] is empty, so a parameterless method is matched.
                return words.Length < 3 ? "usage: tap OBJECT METHOD [ARG...]" : Tap(words[1], words[2], words[3..]);
            case "type":
                // Everything after the object name is rejoined with single spaces, so "type Field"
                // alone sets the text to empty.
                return words.Length < 2 ? "usage: type OBJECT TEXT" : Type(words[1], string.Join(" ", words[2..]));
            case "wait":
                // Invariant culture makes "0.5" parse the same on any locale. With no argument,
                // one second passes.
                Engine.Wait(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
                return "";
            case "room":
                return words.Length < 3 ? "usage: room KEY VALUE" : Room(words[1], words[2]);
            case "show":
                return Show();
            case "":
                return "";
            default:
                return "commands: tap OBJECT METHOD [ARG...], type OBJECT TEXT, wait SECONDS, room KEY VALUE, show, quit";
        }
    }

    // Calls the public method on the active object's component that has it, as a button's OnClick does.
    public static string Tap(string objectName, string methodName, string[] args)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null)
        {
            return "no active object " + objectName;
        }
        // Scans every component and returns at the first public instance method whose name and
        // parameter count match. Among overloads with the same count, the first one reflection
        // yields wins; argument types are never compared.
        foreach (Component c in go.GetComponents<Component>())
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != args.Length)
                {
                    continue;
                }
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type t = ps[i].ParameterType;
                    // Each string is converted to the declared parameter type. Enums convert by
                    // member name and anything else through Convert.ChangeType, e.g. "3" to int 3
                    // or "true" to bool true.
                    values[i] = t.IsEnum ? Enum.Parse(t, args[i]) : Convert.ChangeType(args[i], t, System.Globalization.CultureInfo.InvariantCulture);
                }
                try
                {
                    m.Invoke(c, values);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the invoked method is logged with its inner
                    // cause, and the command still returns an empty result.
                    Debug.LogException(e.InnerException);
                }
                return "";
            }
        }
        return objectName + " has no public method " + methodName + " taking " + args.Length + " argument(s)";
    }

    // Sets the object's Text, as typing into a field does.
    public static string Type(string objectName, string text)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null || go.GetComponent<Text>() == null)
        {
            return "no active text " + objectName;
        }
        go.GetComponent<Text>().text = text;
        return "";
    }

    public static string Room(string key, string value)
    {
        if (PhotonNetwork.room == null)
        {
            return "not in a room";
        }
        int number;
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
        // A value that parses as int is stored as int, otherwise as the string: "room mode 3"
        // stores 3 and "room mode duel" stores "duel".
        properties[key] = int.TryParse(value, out number) ? (object)number : value;
        PhotonNetwork.room.SetCustomProperties(properties);
        return "";
    }

    /// <summary>
    /// Builds the slash-separated path from the root down, e.g. "EndGamePopup/Score1", so objects
    /// with equal names under different parents can be told apart.
    /// </summary>
    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    // The scene's index, every active Text and the open popups.
    public static string Show()
    {
        StringBuilder output = new StringBuilder("scene " + Engine.sceneIndex);
        List<string> open = new List<string>();
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                // Newlines are escaped so each Text stays on one output line.
                output.Append("\n" + Path(go.transform) + ": " + text.text.Replace("\n", "\\n"));
            }
            PopUp popup = go.GetComponent<PopUp>();
            if (popup != null && popup.isOpen)
            {
                open.Add(go.name);
            }
        }
        output.Append("\nopen popups: " + (open.Count == 0 ? "none" : string.Join(", ", open)));
        return output.ToString();
    }
}
