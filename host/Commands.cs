// The host's commands: a tap on a button (call) or a toggle (tap), a finger on a touch control (touch), time passing (wait), a scene
// change (scene) and a look at the screen (show), each done on the live objects as Unity's player would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    const string Help = "Commands: call Class.Method [args] (Class[n] for the n-th) | tap TOGGLE | type FIELD TEXT | touch Class | wait SECONDS | scene NAME | show | quit";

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
                case "tap": return Tap(words[1]);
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
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            return "Bad arguments for '" + words[0] + "'. " + Help;
        }
    }

    // The grants PayManager.BuySuccess hands out after a paid purchase: a finger reaches none of them.
    static readonly Regex Grant = new Regex(@"^(Pay|Buy|Recharge)\w*Success");

    // Taps the button wired to that handler on the live object of that class, then lets one frame pass. A handler
    // whose button the code turns off or hides (Wiring.OnClick) goes through that button; the others are called.
    static string Call(string[] words)
    {
        int dot = words[1].LastIndexOf('.');
        if (dot < 0) return "Write call Class.Method [args].";
        string className = words[1].Substring(0, dot), methodName = words[1].Substring(dot + 1);
        Component target = Live(className, out string missing);
        if (target == null) return missing;
        Type type = typeof(LoadingMain).Assembly.GetType(className.Split('[')[0]);
        string[] args = words.Skip(2).ToArray();
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.ReturnType == typeof(void) && m.GetParameters().Length == args.Length);
        if (method == null) return "No button calls " + className + "." + methodName + " with " + args.Length + " arguments.";
        if (Grant.IsMatch(methodName)) return className + "." + methodName + " is granted by a paid purchase only: buy it in the store.";
        object[] values = method.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
        if (!target.gameObject.activeInHierarchy) return className + " is not shown: nothing happens.";
        Button[] buttons = Wiring.Taps.Where(t => t.button != null && ReferenceEquals(t.handler.Target, target) && t.handler.Method.Name == methodName)
            .Select(t => t.button).ToArray();
        Button button = buttons.FirstOrDefault(b => b.enabled && b.interactable && b.gameObject.activeInHierarchy);
        if (buttons.Length > 0 && button == null)
            return "The button of " + className + "." + methodName + " is " + (buttons.Any(b => b.gameObject.activeInHierarchy) ? "off" : "not shown") + ": nothing happens.";
        return Frame(() => { if (button != null) button.onClick.Invoke(); else method.Invoke(target, values); });
    }

    // Does the tap, then lets one frame pass; answers ok, or the exception the game raised.
    static string Frame(Action tap)
    {
        int errors = EngineLoop.Exceptions.Count;
        try { tap(); }
        catch (Exception e) { EngineLoop.Report(e is TargetInvocationException t ? t.InnerException : e); }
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
        return Frame(() => EasyTouch.RaiseTouchDown(new Gesture { isOverGui = true, pickedUIElement = target.gameObject }));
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

    // A finger on the active toggle of that name: flips it, firing what it is wired to, then one frame.
    static string Tap(string name)
    {
        Toggle toggle = EngineLoop.LiveObjects().Where(g => g.activeInHierarchy && g.name == name)
            .Select(g => g.GetComponent<Toggle>()).FirstOrDefault(t => t != null);
        if (toggle == null) return "No toggle named '" + name + "' on the screen.";
        if (!toggle.enabled || !toggle.interactable) return "The toggle '" + name + "' is off: nothing happens.";
        return Frame(() => toggle.isOn = !toggle.isOn);
    }

    // Each active object's path, with what is seen and heard there: its text, its image's sprite, a button that is
    // off, a toggle's state and the clip a source is playing.
    public static string Show()
    {
        var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject go in EngineLoop.LiveObjects().Where(g => g.activeInHierarchy))
        {
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
            screen.Append(EngineLoop.PathOf(go)).Append(text == null ? "" : ": " + text);
            Sprite sprite = go.GetComponent<Image>()?.sprite;
            if (sprite != null) screen.Append(" [sprite ").Append(sprite.name).Append(']');
            Button button = go.GetComponent<Button>();
            if (button != null && (!button.enabled || !button.interactable)) screen.Append(" [button off]");
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) screen.Append(toggle.isOn ? " [on]" : " [off]");
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null && source.isPlaying) screen.Append(" [playing ").Append(source.clip.name).Append(']');
            screen.Append('\n');
        }
        return screen.ToString();
    }
}
