/*
 * Drives GameManager from text: Scene.Build makes the objects, Awake is sent, and each input line
 * goes either to SetGlobal or, through reflection and SendMessage, to a GameManager method. Around
 * every step Snapshot turns the scene into a map of strings (active state, widget text, sprite,
 * enabled flag, input value, PlayMaker globals), and PrintChanges prints only the entries that are
 * new or differ from the last map, then returns the new map as the next baseline. Errors never end
 * the loop; they are printed and the changes so far are still shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;

// The start: builds the scene, calls Awake through SendMessage as Unity does, then reads one
// command a line from standard input, as the scene's buttons and PlayMaker FSMs send them:
//   METHOD arg ...    calls GameManager's public method ("" is an empty argument;
//                     a Dictionary<string, int> is written name=value,name=value)
//   set NAME VALUE    sets a PlayMaker global variable
// After each command it prints what changed on screen and in the globals.
public static class Program
{
    public static void Main()
    {
        GameManager manager = Scene.Build();
        Dictionary<string, string> shown = Snapshot();
        // Awake runs after the first snapshot, so the print that follows lists exactly what Awake
        // changed.
        manager.gameObject.SendMessage("Awake");
        shown = PrintChanges(shown);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator, so no method argument can contain a space.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                if (words[0] == "set")
                    SetGlobal(words);
                else
                    CallMethod(manager, words);
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps whatever the GameManager method threw; the inner exception is the
                // one worth showing.
                Console.WriteLine("error in " + words[0] + ": " + e.InnerException.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("bad command: " + e.Message);
            }
            shown = PrintChanges(shown);
        }
    }

    static void CallMethod(GameManager manager, string[] words)
    {
        // DeclaredOnly keeps inherited MonoBehaviour methods such as InvokeRepeating out of reach.
        // Overloaded names make GetMethod throw, which ends up as "bad command".
        MethodInfo method = typeof(GameManager).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (method == null)
            throw new ArgumentException("GameManager has no public method " + words[0]);
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length != words.Length - 1)
            throw new ArgumentException(words[0] + " takes " + parameters.Length + " argument(s)");
        object[] args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++)
            args[i] = Parse(words[i + 1] == "\"\"" ? "" : words[i + 1], parameters[i].ParameterType);
        // SendMessage is used instead of Invoke so the call takes the same lock as timer
        // callbacks.
        manager.gameObject.SendMessage(method.Name, args);
    }

    static object Parse(string text, Type type)
    {
        if (type != typeof(Dictionary<string, int>))
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        Dictionary<string, int> values = new Dictionary<string, int>();
        foreach (string pair in text.Split(','))
            values[pair.Split('=')[0]] = int.Parse(pair.Split('=')[1]);
        return values;
    }

    static void SetGlobal(string[] words)
    {
        // Array.Find gives null for an unknown name, which falls through to the final throw.
        NamedVariable variable = Array.Find(FsmVariables.GlobalVariables.GetAllNamedVariables(), found => found.Name == words[1]);
        // Words from the third on are rejoined with single spaces, so a string global can hold
        // spaces.
        string value = string.Join(" ", words, 2, words.Length - 2);
        if (variable is FsmInt)
            ((FsmInt)variable).Value = int.Parse(value);
        else if (variable is FsmBool)
            ((FsmBool)variable).Value = bool.Parse(value);
        else if (variable is FsmString)
            ((FsmString)variable).Value = value;
        else
            throw new ArgumentException("no global variable " + words[1]);
    }

    static Dictionary<string, string> Snapshot()
    {
        Dictionary<string, string> state = new Dictionary<string, string>();
        // Entries are keyed by object name, so objects sharing a name overwrite each other and the
        // last one found wins.
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
            state[gameObject.name] = gameObject.activeSelf ? "shown" : "hidden";
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            state[label.name + ".text"] = label.text.Replace("\n", "\\n");
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
            state[sprite.name + ".spriteName"] = sprite.spriteName;
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
            state[button.name + ".isEnabled"] = button.isEnabled.ToString();
        foreach (UIInput input in UnityEngine.Object.FindObjectsOfType<UIInput>())
            state[input.name + ".value"] = input.value;
        foreach (Behaviour behaviour in UnityEngine.Object.FindObjectsOfType<Behaviour>())
            state[behaviour.name + ".enabled"] = behaviour.enabled.ToString();
        foreach (NamedVariable variable in FsmVariables.GlobalVariables.GetAllNamedVariables())
            state["global " + variable.Name] = variable.ToString();
        return state;
    }

    static Dictionary<string, string> PrintChanges(Dictionary<string, string> before)
    {
        Dictionary<string, string> now = Snapshot();
        foreach (KeyValuePair<string, string> entry in now)
        {
            string old;
            // A key that has vanished since the last snapshot is not reported.
            if (!before.TryGetValue(entry.Key, out old) || old != entry.Value)
                Console.WriteLine("  " + entry.Key + " = " + entry.Value);
        }
        return now;
    }
}
