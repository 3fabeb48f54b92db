// The host doing the engine's part: data folders, the player loop, each loaded scene's objects, typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    static Action<string> hook;
    public TextWriter Out { get; }

    // dataPath: Car/Assets, found above the program's folder; persistentDataPath: Car/example/save.
    public Host(TextWriter output = null, string persistentDataPath = null, string dataPath = null)
    {
        Out = output ?? Console.Out;
        EngineHost.Reset();
        var dir = AppContext.BaseDirectory;
        while (dataPath == null && !Directory.Exists(Path.Combine(dir, "Car", "Assets"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        Application.dataPath = dataPath ??= Path.Combine(dir, "Car", "Assets");
        // By default the save folder sits beside Assets, so "/x/Car/Assets" gives
        // "/x/Car/example/save", made absolute by GetFullPath.
        Application.persistentDataPath = persistentDataPath ?? Path.GetFullPath(Path.Combine(dataPath, "..", "example", "save"));
        EngineHost.Log = Out.WriteLine;
        EngineHost.SceneLoaded -= hook;
        // Registered before the first LoadScene so that "main" is printed and built like every
        // later scene.
        EngineHost.SceneLoaded += hook = name =>
        {
            Out.WriteLine("[scene] " + name);
            Scenes.Build(name);
        };
        SceneManager.LoadScene("main");
        EngineHost.Frame();
    }

    // The last live object of that name, an active one if any.
    public GameObject Find(string name) =>
        EngineHost.Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy).LastOrDefault();

    // The last live instance of that script, an active one if any.
    public Component Script(string type) => Script(Scenes.Type(type)) ?? throw new ArgumentException("no " + type + " in the loaded scenes");
    public T Script<T>() where T : Component => (T)Script(typeof(T));

    /// <summary>
    /// Same ordering as Find, over the first component of that type on each object.
    /// </summary>
    Component Script(Type t) => EngineHost.Objects.Select(g => g.GetComponent(t)).Where(c => c != null)
        .OrderBy(c => c.gameObject.activeInHierarchy).LastOrDefault();

    public void Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces make no empty words and a blank line does
        // nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "type":
                    // Form "type Script.field words...": the field must be a public instance
                    // InputField, and the words after it are joined with single spaces, e.g. "type
                    // X.f a  b" stores "a b"; a Text on the same object gets the same string.
                    var p = w[1].Split('.');
                    var c = Script(p[0]);
                    var text = string.Join(" ", w.Skip(2));
                    var field = (InputField)c.GetType().GetField(p[1]).GetValue(c);
                    field.text = text;
                    if (field.GetComponent<Text>() is Text shown) shown.text = text;
                    break;
                case "touch": EngineHost.Touch(Obj(w[1]), Obj(w[2])); break;
                case "leave": EngineHost.Leave(Obj(w[1]), Obj(w[2])); break;
                case "key": Input.SetKey(w[1], true); break;
                case "release": Input.SetKey(w[1], false); break;
                // Invariant parsing, so "0.5" reads the same in every locale.
                case "tilt": Input.SetAcceleration(new Vector3(F(w[1]), F(w[2]), F(w[3]))); break;
                case "wait": EngineHost.Run(F(w[1])); break;
                case "load": SceneManager.LoadScene(w[1]); break;
                case "where":
                    var at = Obj(w[1]).transform;
                    Out.WriteLine(w[1] + " at " + V(at.position) + " turned " + V(at.eulerAngles) + " size " + V(at.localScale));
                    break;
                case "screen":
                    foreach (var g in EngineHost.Objects.Where(g => g.activeInHierarchy))
                    {
                        var pic = g.GetComponent<Image>()?.sprite;
                        var s = g.GetComponent<InputField>()?.text ?? g.GetComponent<Text>()?.text
                            ?? (pic == null ? null : "[" + (pic.name ?? pic.texture.width + "x" + pic.texture.height) + "]");
                        Out.WriteLine(s == null ? g.name : g.name + ": " + s);
                    }
                    break;
                // Form "Script.Method args...": each word is converted to the parameter type at
                // the same position; missing arguments become the type's default (0, false) or
                // null, extra words are ignored, so "X.M 3" on M(int a, bool b) calls M(3, false).
                default:
                    var b = w[0].Split('.');
                    var script = Script(b[0]);
                    var m = script.GetType().GetMethod(b[1]);
                    m.Invoke(script, m.GetParameters().Select((a, i) => i + 1 < w.Length
                        ? Convert.ChangeType(w[i + 1], a.ParameterType, CultureInfo.InvariantCulture)
                        : a.ParameterType.IsValueType ? Activator.CreateInstance(a.ParameterType) : null).ToArray());
                    break;
            }
            // One frame after each command, so its effects are stepped before the next line; it is
            // skipped when the command throws.
            EngineHost.Frame();
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside the invoked method in
            // TargetInvocationException, so the inner message is the script's own; every failure,
            // such as a missing word, is printed and the read loop goes on.
            Out.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    GameObject Obj(string name) => Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Up to two decimals, with trailing zeros dropped, e.g. (1.5, 0, -2.25).
    /// </summary>
    static string V(Vector3 v) => FormattableString.Invariant($"({v.x:0.##}, {v.y:0.##}, {v.z:0.##})");

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
