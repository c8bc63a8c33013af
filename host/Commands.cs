// The host's commands: a tap on a button (call), a finger on a touch control (touch), time passing (wait), a scene
// change (scene) and a look at the screen (show), each done on the live objects as Unity's player would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    const string Help = "Commands: call Class.Method [args] (Class[n] for the n-th) | type FIELD TEXT | touch Class | wait SECONDS | scene NAME | show | quit";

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
                case "touch": return Touch(words[1]);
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
        Component target = Live(className, out string missing);
        if (target == null) return missing;
        Type type = typeof(LoadingMain).Assembly.GetType(className.Split('[')[0]);
        string[] args = words.Skip(2).ToArray();
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null) return "No method " + className + "." + methodName + " taking " + args.Length + " arguments.";
        object[] values = method.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
        int errors = EngineLoop.Exceptions.Count;
        object result = null;
        try { result = method.Invoke(target, values); }
        catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
        if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
        EngineLoop.Frame();
        return EngineLoop.Exceptions.Count > errors ? "exception: " + EngineLoop.Exceptions.Last().Message : "ok";
    }

    // The live object of the game's class; Class[n] picks the n-th (from 0), as a tap on one of several alike buttons.
    static Component Live(string className, out string missing)
    {
        int index = 0, bracket = className.IndexOf('[');
        if (bracket > 0)
        {
            index = int.Parse(className.Substring(bracket + 1).TrimEnd(']'));
            className = className.Substring(0, bracket);
        }
        Type type = typeof(LoadingMain).Assembly.GetType(className);
        Component target = type == null ? null : EngineLoop.LiveComponents(type).Skip(index).FirstOrDefault();
        missing = type == null ? "No class named '" + className + "'." : "No live " + className + " in scene " + SceneManager.GetActiveScene().name + ".";
        return target;
    }

    // An argument as typed; a Vector2 (a joystick's direction) is written x,y.
    static object Arg(string text, Type type)
    {
        if (type != typeof(Vector2)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        float[] xy = text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        return new Vector2(xy[0], xy[1]);
    }

    // A finger touching down on the live object of that class (EasyTouch's touch, as the attack button gets it),
    // then one frame.
    static string Touch(string className)
    {
        Component target = Live(className, out string missing);
        if (target == null) return missing;
        int errors = EngineLoop.Exceptions.Count;
        EasyTouch.RaiseTouchDown(new Gesture { isOverGui = true, pickedUIElement = target.gameObject });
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
