/*
 * The example host: it does the engine's part. It makes what a start-up scene would (the
 * SoundManager and the AdsManager), loads the named scene, runs frames and takes a player's
 * actions as typed commands, one a line, until the end of its input.
 *
 *   dotnet run --project example -- SCENE [JEWELRY_TYPE]
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Printed both when no scene is named and for any unknown command word.
    /// </summary>
    const string Usage = "commands: click PATH | call PATH METHOD [ARG] | drag PATH X Y | key NAME | wait SECONDS | show PATH | prefs | scene";

    public static void Main(string[] args)
    {
        // With no arguments the prefs file is never opened and no scene loads.
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE [Earrings|Bracelet|Necklace|Tiara]\n" + Usage);
            return;
        }
        // A relative default is resolved against the working directory.
        PlayerPrefs.Open(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt");
        // Matched case-insensitively, so "tiara" works. It is set before Start so the loaded scene
        // sees it, and a name outside the enum makes Enum.Parse throw before anything loads.
        if (args.Length > 1)
            JewelryMakerManager.chosenJewelryType = (JewelryType)Enum.Parse(typeof(JewelryType), args[1], true);
        Start(args[0]);
        string line;
        // Runs one command per line until standard input ends.
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Starts play afresh in the named scene, with newly loaded assets.</summary>
    public static void Start(string scene)
    {
        // The engine is reset before any object is made, so nothing from an earlier scene stays
        // behind.
        Engine.Reset();
        Scenes.assets = new Assets();
        // From here on LoadScene builds scene contents through Scenes.Build.
        SceneManager.sceneBuilder = Scenes.Build;
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Each public AudioSource field of SoundManager gets a child source named after the field,
        // with a clip of that name.
        foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(sound, Source(sound.transform, field.Name));
        for (int i = 0; i < 3; i++)
            sound.dressUpShouts.Add(Source(sound.transform, "dressUpShout" + i));
        new GameObject("AdsManager").AddComponent<AdsManager>();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        // Two frames run before the first command is read.
        Engine.Frame();
    }

    static AudioSource Source(Transform parent, string name)
    {
        AudioSource source = Scenes.Add<AudioSource>(parent, name);
        source.clip = new AudioClip { name = name };
        return source;
    }

    public static void Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces do no harm, but a path cannot hold a
        // space.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with '#' are skipped.
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        switch (w[0])
        {
            // A missing or unreadable duration is 0 seconds.
            case "wait": Engine.RunFor(Number(w, 1)); return;
            // With no key name an empty name is pressed. One frame follows.
            case "key": Engine.PressKey(w.Length > 1 ? w[1] : ""); Engine.Frame(); return;
            // These three commands run no frame.
            case "prefs": foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " = " + pref.Value); return;
            case "scene": Console.WriteLine(SceneManager.GetActiveScene().name); return;
            case "click": case "call": case "drag": case "show": break;
            default: Console.WriteLine(Usage); return;
        }
        // The four object commands all need a path that resolves.
        GameObject go = w.Length > 1 ? Find(w[1]) : null;
        if (go == null)
        {
            Console.WriteLine("no object at " + (w.Length > 1 ? w[1] : "(no path)"));
            return;
        }
        // show only reads state and runs no frame.
        if (w[0] == "show")
        {
            Console.WriteLine(Describe(w[1], go));
            return;
        }
        if (w[0] == "click") Click(go);
        // Words after the method name are joined with single spaces into one argument, so "call X
        // M a b" passes "a b". With none, a method that takes no parameters is looked for.
        if (w[0] == "call") Call(go, w.Length > 2 ? w[2] : "", w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
        // Missing coordinates default to 0.
        if (w[0] == "drag") Drag(go, new Vector3(Number(w, 2), Number(w, 3), 0));
        // One frame runs after click, call or drag, even when the action found nothing to do.
        Engine.Frame();
    }

    static float Number(string[] w, int i)
    {
        // The invariant culture makes "0.5" parse the same on any locale. A missing or bad word
        // gives 0.
        return w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
    }

    /// <summary>A path of names from a root object, "#N" for the N-th child.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // The first part names a root object, and the first root with that name is used. No match
        // gives null.
        Transform t = Engine.Roots.Where(g => g.name == parts[0]).Select(g => g.transform).FirstOrDefault();
        foreach (string part in parts.Skip(1))
        {
            if (t == null) return null;
            if (!part.StartsWith("#")) t = t.Find(part);
            else t = int.TryParse(part.Substring(1), out int n) && n >= 0 && n < t.childCount ? t.GetChild(n) : null;
        }
        return t == null ? null : t.gameObject;
    }

    /// <summary>A tap: the Button's onClick, else a click handler, else a pointer-down handler.</summary>
    static void Click(GameObject go)
    {
        Image image = go.GetComponent<Image>();
        // An active object with no Image can still be tapped. An Image with raycastTarget off
        // blocks the tap.
        if (!go.activeInHierarchy || (image != null && !image.raycastTarget))
        {
            Console.WriteLine(go.name + " takes no taps");
            return;
        }
        PointerEventData data = new PointerEventData();
        Button button = go.GetComponent<Button>();
        IPointerClickHandler click = go.GetComponent<IPointerClickHandler>();
        IPointerDownHandler down = go.GetComponent<IPointerDownHandler>();
        // Only one handler fires, and a Button wins over the interfaces.
        if (button != null) Engine.Run(button.onClick.Invoke);
        else if (click != null) Engine.Run(() => click.OnPointerClick(data));
        else if (down != null) Engine.Run(() => down.OnPointerDown(data));
        else Console.WriteLine(go.name + " has no tap handler");
    }

    /// <summary>A public method of one of the object's components, as a wired button or event calls it.</summary>
    static void Call(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>())
        {
            // Components are tried in order, and the first one with a public method of that name
            // and the right parameter count is used: 0 parameters with no argument, 1 with an
            // argument.
            MethodInfo m = component.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // The text is converted to the parameter's type with the invariant culture, so "2"
            // becomes an int 2 and "true" becomes a bool.
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            Engine.Run(() => m.Invoke(component, args));
            return;
        }
        Console.WriteLine("no public method " + method + " on " + go.name);
    }

    /// <summary>Pointer down on the object, the pointer moved to the point and OnDrag, then OnEndDrag.</summary>
    static void Drag(GameObject go, Vector3 to)
    {
        PointerEventData data = new PointerEventData();
        // Handlers that read Input.mousePosition see the object's position on pointer down and the
        // target point afterwards. There is one OnDrag step with no points between.
        Input.mousePosition = go.transform.position;
        // Every handler of each kind gets the same event data object.
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Engine.Run(() => h.OnPointerDown(data));
        Input.mousePosition = to;
        foreach (IDragHandler h in go.GetComponents<IDragHandler>()) Engine.Run(() => h.OnDrag(data));
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) Engine.Run(() => h.OnEndDrag(data));
    }

    public static string Describe(string path, GameObject go)
    {
        // The parent note is added only when the object is active itself but not in the hierarchy.
        StringBuilder s = new StringBuilder(path + (go.activeSelf ? " active" : " inactive") + (go.activeSelf && !go.activeInHierarchy ? " (under an inactive parent)" : ""));
        foreach (Component c in go.GetComponents<Component>())
        {
            // The fill amount shows only when it is below 1, such as "fill 0.40".
            if (c is Image i) s.Append(" | Image " + (i.sprite ? i.sprite.name : "none") + " " + i.color + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.00") : "") + (i.raycastTarget ? "" : " no-taps") + (i.enabled ? "" : " disabled"));
            if (c is Text t) s.Append(" | Text \"" + t.text + "\"");
            if (c is Animator a) s.Append(" | Animator " + a.state + " [" + string.Join(",", a.trueBools) + "]");
            if (c is AudioSource au) s.Append(" | Audio " + (au.isPlaying ? "playing" : "stopped") + (au.mute ? " muted" : "") + " volume " + au.volume);
            if (c is ParticleSystem p) s.Append(" | Particles " + (p.isPlaying ? "playing" : "stopped"));
            if (c is CanvasGroup g) s.Append(" | alpha " + g.alpha.ToString("0.00"));
            if (c is ScrollRect r) s.Append(" | scroll " + r.normalizedPosition);
            if (c is ItemDrag d) s.Append(" | " + (d.isDraggable ? "draggable" : "done") + ", targets " + d.targetsToBeDone);
        }
        RectTransform rt = (RectTransform)go.transform;
        s.Append(" | position " + rt.position + " size " + rt.sizeDelta + " rotation " + rt.rotation);
        // Lists only the direct children and marks those that are inactive themselves.
        s.Append("\n  children: " + string.Join(", ", rt.Cast<Transform>().Select(ch => ch.name + (ch.gameObject.activeSelf ? "" : " (inactive)"))));
        return s.ToString();
    }
}
