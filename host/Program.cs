// The example that plays Unity's part: it registers the scenes, loads the first one (or the one named as the
// argument), runs frames, and turns the commands typed on standard input into input for the game.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Printed for an unknown command and for any command whose words can't be read.
        /// </summary>
        const string Usage = "commands: wait S | click PATH METHOD [ARG] | key NAME | press [X Y] | release [X Y] | gui LABEL | pause | resume | show [PATH] | quit";

        public static void Main(string[] args) { Run(args, Console.In); }

        /// <summary>
        /// Input is any TextReader, so commands can come from something other than the console.
        /// </summary>
        public static void Run(string[] args, TextReader input)
        {
            Scenes.Register();
            // A negative index means no scene has that name.
            int scene = args.Length > 0 ? Engine.SceneIndex(args[0]) : 0;
            if (scene < 0)
            {
                Console.WriteLine("No scene named " + args[0]);
                return;
            }
            Engine.LoadScene(scene);
            string line;
            // Reading stops when the game asks to quit, when input ends, or on a "quit" line.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                // Each command is echoed before it runs, so the output shows which command
                // produced what.
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                // Empty entries are dropped, so extra spaces between words do no harm.
                Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>
        /// Invariant culture means "0.5" parses the same on every system locale.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        static Vector2 Point(string[] words, Vector2 fallback)
        {
            // Both coordinates must be given; with fewer words the fallback point is used.
            return words.Length >= 3 ? new Vector2(Number(words[1]), Number(words[2])) : fallback;
        }

        static void Command(string[] words)
        {
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.Run(Number(words[1])); break;
                    // Everything after the method is joined back into one argument, so an argument
                    // may contain spaces.
                    case "click": Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                    // Key names are matched case-insensitively against KeyCode.
                    case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                    // A press with no point lands at the screen's center, and a release with no
                    // point at the current mouse position.
                    case "press": Engine.Press(Point(words, new Vector2(Screen.width / 2f, Screen.height / 2f))); break;
                    case "release": Engine.Release(Point(words, Input.mousePosition)); break;
                    case "gui":
                        if (!Engine.Gui(string.Join(" ", words.Skip(1)))) Console.WriteLine("No OnGUI button starts with that label");
                        break;
                    // One frame is stepped after pausing or resuming, so the game reacts before
                    // the next command.
                    case "pause": Engine.ApplicationPause(true); Engine.Step(); break;
                    case "resume": Engine.ApplicationPause(false); Engine.Step(); break;
                    case "show":
                        if (words.Length > 1) ShowObject(words[1]); else Show();
                        break;
                    default: Console.WriteLine(Usage); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(Usage);
            }
        }

        /// <summary>An object by name (a copy's "(Clone)" may be left off), then children by name; active ones first.</summary>
        static GameObject Find(string path)
        {
            // The first name is matched against every object, not only roots; "Canvas/Panel/OK"
            // then walks down one level of children per name.
            string[] names = path.Split('/');
            Func<GameObject, string, bool> named = (go, name) => go.name == name || go.name == name + "(Clone)";
            var found = Engine.Objects.Where(go => named(go, names[0]));
            foreach (string name in names.Skip(1))
                found = found.SelectMany(go => Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject))
                    .Where(go => named(go, name));
            // An active match wins over an inactive one, but an inactive match is still returned
            // when it is the only one.
            return found.OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }

        /// <summary>
        /// Does what a button wired to METHOD does: calls it on the component of the active object that has it. A
        /// hidden popup is the one exception: its own buttons open it with Enter.
        /// </summary>
        static void Click(string path, string method, string argument)
        {
            GameObject go = Find(path);
            // Inactive objects are refused; the one exception is Enter on an object that has a
            // Popup.
            if (go == null || !go.activeInHierarchy && !(method == "Enter" && go.GetComponent<Popup>() != null))
            {
                Console.WriteLine("No active object " + path);
                return;
            }
            // Whether an argument was given decides the method's arity: zero parameters, or one.
            int count = argument == null ? 0 : 1;
            foreach (Component c in go.GetComponents<Component>())
            {
                // Components are tried in order, and the first public instance method with that
                // name and parameter count wins.
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
                PropertyInfo p = c.GetType().GetProperty(method, BindingFlags.Instance | BindingFlags.Public);
                // A settable property of that name is used only when there is no such method and
                // an argument was given.
                if (m == null && (p == null || p.SetMethod == null || argument == null)) continue;
                try
                {
                    if (m != null) m.Invoke(c, count == 0 ? null : new[] { Convert(argument, m.GetParameters()[0].ParameterType) });
                    else p.SetValue(c, Convert(argument, p.PropertyType));
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown by the called code is printed and not rethrown, and the
                    // frame is still stepped.
                    Console.WriteLine("Exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
                // Exactly one component handles the click, followed by one frame.
                Engine.Step();
                return;
            }
            Console.WriteLine("No public " + method + " on " + path);
        }

        static object Convert(string text, Type type)
        {
            // Enums parse case-insensitively; other types go through ChangeType with invariant
            // culture, so "1.5" becomes a float and "true" a bool.
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(string)) return text;
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static string PathOf(GameObject go)
        {
            Transform parent = go.transform.parent;
            // Only the direct parent is shown, as in "Panel/Title", not the full chain.
            return parent == null ? go.name : parent.gameObject.name + "/" + go.name;
        }

        static void Show()
        {
            Console.WriteLine("Scene: " + Engine.SceneName(Engine.LoadedLevel) + "  State: " + StateMachine.State);
            // The score line is printed only once a local user exists.
            if (UserAssistant.LocalUser != null)
                Console.WriteLine(string.Format("Score: {0}  Lives: {1}  Coins: {2}  Bombs: {3}  Slow-mo: {4}  Highscore: {5}",
                    ScoreKeeper.Score, ScoreKeeper.Lives, ScoreKeeper.Coins, ScoreKeeper.Bombs, ScoreKeeper.SlowMo, ScoreKeeper.Highscore));
            var all = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
            var popups = all.Where(go => go.GetComponent<Popup>() != null).Select(go => go.name).ToList();
            Console.WriteLine("Popups: " + (popups.Count == 0 ? "none" : string.Join(", ", popups)));
            // Only sources that are playing are listed, by their clip's name.
            var sounds = all.SelectMany(go => go.GetComponents<Component>().OfType<AudioSource>()).Where(s => s.isPlaying).Select(s => s.clip.name).ToList();
            Console.WriteLine("Sounds: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds)));
            foreach (GameObject go in all)
            {
                Text text = go.GetComponent<Text>();
                // Disabled Text components are skipped.
                if (text != null && text.enabled) Console.WriteLine("Text " + PathOf(go) + ": " + text.text);
            }
        }

        static void ShowObject(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                Console.WriteLine("No object " + path);
                return;
            }
            Console.WriteLine(Describe(go) + "  components: " + string.Join(", ", go.GetComponents<Component>().Select(Summary)));
            // Each direct child gets one line; grandchildren are not listed.
            for (int i = 0; i < go.transform.childCount; i++) Console.WriteLine("  " + Describe(go.transform.GetChild(i).gameObject));
        }

        static string Summary(Component c)
        {
            switch (c)
            {
                // The cases are checked in order, so a disabled Image or Text shows in its own
                // form here and never reaches the disabled case.
                case Animator a: return "Animator" + (a.lastTrigger == null ? "" : "(" + a.lastTrigger + ")");
                case Image i: return "Image(" + (i.enabled && i.sprite != null ? i.sprite.name : "off") + ")";
                case SpriteRenderer r: return "SpriteRenderer(" + (r.enabled && r.sprite != null ? r.sprite.name : "off") + ")";
                case Text t: return "Text(" + t.text + ")";
                case AudioSource a: return "AudioSource(" + (a.isPlaying ? a.clip.name : "silent") + ")";
                case Camera cam: return "Camera(" + (cam.enabled ? "on" : "off") + (cam.orthographic ? ", size " + cam.orthographicSize.ToString("0.##") : ", fov " + cam.fieldOfView.ToString("0.##")) + ")";
                case LineRenderer l: return "LineRenderer(" + l.positions.Count + " points)";
                case ParticleSystem p: return "ParticleSystem(" + p.emitted + " emitted)";
                case Slider sl: return "Slider(" + sl.value.ToString("0.##") + ")";
                case Behaviour b when !b.enabled: return c.GetType().Name + "(disabled)";
                default: return c.GetType().Name;
            }
        }

        static string Describe(GameObject go)
        {
            // Positions and rotations are world values, not values local to the parent.
            return string.Format("{0}  position {1}  rotation {2}  active {3}", go.name, go.transform.position, go.transform.eulerAngles, go.activeInHierarchy);
        }
    }
}
