// The host's commands: a tap on a button (call), time passing (wait), a scene change (scene) and a look at the
// screen (show), each done on the live objects as Unity's player would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    const string Help = "Commands: call Class.Method [args] (Class[n] for the n-th) | type FIELD TEXT | wait SECONDS | scene NAME | show | quit";

    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "call": return Call(words);
                case "type": return Type(words);
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "ok, scene " + SceneManager.GetActiveScene().name;
                case "scene":
                    if (!EngineLoop.HasScene(words[1])) return "No scene named '" + words[1] + "'.";
                    SceneManager.LoadScene(words[1]);
                    EngineLoop.Frame();
                    return "ok, scene " + SceneManager.GetActiveScene().name;
                case "show": return Show();
                default: return "Unknown command '" + words[0] + "'. " + Help;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "Bad arguments for '" + words[0] + "'. " + Help;
        }
    }

    // Calls the handler on the live object of that class, as the tap on the button wired to it would,
    // then lets one frame pass.
    static string Call(string[] words)
    {
        int dot = words[1].LastIndexOf('.');
        if (dot < 0) return "Write call Class.Method [args].";
        string className = words[1].Substring(0, dot), methodName = words[1].Substring(dot + 1);
        // Class[n] picks the n-th live object of the class (0-based), as a tap on one of several alike buttons.
        int index = 0, bracket = className.IndexOf('[');
        if (bracket > 0)
        {
            index = int.Parse(className.Substring(bracket + 1).TrimEnd(']'));
            className = className.Substring(0, bracket);
        }
        Type type = typeof(LoadingMain).Assembly.GetType(className);
        if (type == null) return "No class named '" + className + "'.";
        Component target = EngineLoop.LiveComponents(type).Skip(index).FirstOrDefault();
        if (target == null) return "No live " + className + " in scene " + SceneManager.GetActiveScene().name + ".";
        string[] args = words.Skip(2).ToArray();
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null) return "No method " + className + "." + methodName + " taking " + args.Length + " arguments.";
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        int errors = EngineLoop.Exceptions.Count;
        object result = null;
        try { result = method.Invoke(target, values); }
        catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
        if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
        EngineLoop.Frame();
        return EngineLoop.Exceptions.Count > errors ? "exception: " + EngineLoop.Exceptions.Last().Message : "ok";
    }

    // Types the text into the active input field of that name, as the player's keyboard would.
    static string Type(string[] words)
    {
        InputField field = EngineLoop.LiveObjects().Where(g => g.activeInHierarchy && g.name == words[1])
            .Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
        if (field == null) return "No input field named '" + words[1] + "'.";
        field.text = string.Join(" ", words.Skip(2));
        return "ok";
    }

    // Each active object's path, with its text where it has one.
    public static string Show()
    {
        var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject go in EngineLoop.LiveObjects().Where(g => g.activeInHierarchy))
        {
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
            screen.Append(EngineLoop.PathOf(go)).Append(text == null ? "" : ": " + text).Append('\n');
        }
        return screen.ToString();
    }
}
