/*
 * Drives the engine host from standard input. Main loads a scene, then reads one command per line:
 * run frames, queue keys, mouse, touches, gyro or GUI input, click buttons or send messages to
 * named objects, or print the GUI, texts, render settings or an object's components. Input
 * commands queue their input and then run one frame, so the scripts read it in that frame; drag
 * and pinch run one frame per step. Events from EGEventsManager are printed as they fire, and a
 * run of raises in consecutive frames prints once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The Player: loads a scene by build index and runs frames of 1/60 s on typed commands, one a line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Maps each event name to the Host frame it was last raised in.
        /// </summary>
        static readonly Dictionary<string, int> lastEventFrame = new Dictionary<string, int>();
        /// <summary>
        /// Keeps the scene table and the event subscriptions from being added twice if Start runs
        /// again; the scene is loaded on every call.
        /// </summary>
        static bool started;

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            string line;
            // Ends when the quit command is given, or at end of input, when ReadLine returns null.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
                Run(line);
        }

        /// <summary>Registers the scenes, prints the events that EGEventsManager raises, and loads the scene.</summary>
        public static void Start(int scene)
        {
            if (!started)
            {
                started = true;
                Scenes.Register();
                EGEventsManager.OnWexChanged += () => Event("OnWexChanged");
                EGEventsManager.OnToDChanged += () => Event("OnToDChanged");
                EGEventsManager.OnNewDay += () => Event("OnNewDay");
                EGEventsManager.OnTimedEvent_1 += () => Event("OnTimedEvent_1");
                EGEventsManager.OnTimedEvent_2 += () => Event("OnTimedEvent_2");
                EGEventsManager.OnElementsGatorSet += t => Event("OnElementsGatorSet " + t.name);
                EGEventsManager.OnTLActive += () => Event("OnTLActive");
            }
            Host.LoadScene(scene);
        }

        // An event raised again in the next frame is printed once.
        static void Event(string name)
        {
            // Counts a raise in this frame or the frame before as a repeat. The frame is stored
            // every time, so raises at frames 10, 11 and 12 print only at 10, and a raise at 20
            // prints again.
            bool repeat = lastEventFrame.TryGetValue(name, out int frame) && frame >= Host.Frame - 1;
            lastEventFrame[name] = Host.Frame;
            if (!repeat) Host.Output("event " + name);
        }

        /// <summary>
        /// Uses the invariant culture, so 0.5 parses with a dot on any machine locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Frames(int n)
        {
            // Stops early once a frame has asked to quit.
            for (int i = 0; i < n && !Host.QuitRequested; i++) Host.RunFrame();
        }

        /// <summary>Runs one command line.</summary>
        public static void Run(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            // The trimmed line starts with its first word, so this is the text after the command
            // with inner spaces kept, as needed for object and GUI names that contain spaces.
            string rest = line.Trim().Substring(w[0].Length).Trim();
            try
            {
                switch (w[0])
                {
                    case "frames": Frames(int.Parse(w[1])); break;
                    // Matches key names to KeyCode ignoring case; an unknown name throws
                    // ArgumentException, which is caught below.
                    case "key": Input.QueueKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frames(1); break;
                    case "mouse": Input.QueueMouseDown(int.Parse(w[1])); Frames(1); break;
                    // Drag and pinch take an optional step count as their last word, 10 if it is
                    // left out.
                    case "drag": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), w.Length > 5 ? int.Parse(w[5]) : 10); break;
                    case "pinch": Pinch(F(w[1]), F(w[2]), w.Length > 3 ? int.Parse(w[3]) : 10); break;
                    case "gyro": Input.gyro.attitude = new Quaternion(F(w[1]), F(w[2]), F(w[3]), F(w[4])); Frames(1); break;
                    case "click": GUI.QueueClick(rest); Frames(1); break;
                    case "slide": GUI.QueueSlide(int.Parse(w[1]), F(w[2])); Frames(1); break;
                    case "press": Press(rest); break;
                    case "send": Send(w); break;
                    // The last three words are x, y and z, and every word between the command and
                    // them forms the name: "move Main Camera 0 5 -10" moves the object named Main
                    // Camera.
                    case "move": Find(string.Join(" ", w.Skip(1).Take(w.Length - 4))).transform.position = new Vector3(F(w[w.Length - 3]), F(w[w.Length - 2]), F(w[w.Length - 1])); break;
                    case "load": Host.LoadScene(int.Parse(w[1])); break;
                    case "screen": Screen(); break;
                    case "show": Show(Find(rest)); break;
                    case "render": Render(); break;
                    case "quit": Host.QuitRequested = true; break;
                    default: Host.Output("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException || e is NullReferenceException || e is KeyNotFoundException)
            {
                Host.Output("cannot run \"" + line.Trim() + "\": " + e.Message);
            }
        }

        static GameObject Find(string name)
        {
            // Matches the name exactly and with case; among duplicates, the first in Host.Objects
            // order is used.
            GameObject g = Host.Objects().FirstOrDefault(o => o.name == name);
            if (g == null) throw new ArgumentException("no object named " + name);
            return g;
        }

        // The object's name may hold spaces: the longest run of words that names an object is taken.
        static void Send(string[] w)
        {
            // k is the number of name words. It runs from all words but the last down to 2 and
            // stops at the first count that names an object, else it falls back to 1. For "send
            // Main Camera Foo", k=2 finds Main Camera and Foo is the method. A bare "send X"
            // leaves no k, so First throws InvalidOperationException, which Run reports.
            int n = Enumerable.Range(1, w.Length - 2).Reverse().First(k => k == 1 || Host.Objects().Any(o => o.name == string.Join(" ", w.Skip(1).Take(k))));
            // Joins any words after the method into one string argument; with no such words, null
            // is passed.
            Find(string.Join(" ", w.Skip(1).Take(n))).SendMessage(w[n + 1], w.Length > n + 2 ? string.Join(" ", w.Skip(n + 2)) : null);
        }

        static void Press(string name)
        {
            GameObject g = Find(name);
            Button b = g.GetComponent<Button>();
            // Reports a missing, disabled or inactive button instead of clicking it.
            if (b == null || !b.enabled || !g.activeInHierarchy) Host.Output(name + " is not an active button");
            else b.onClick.Invoke();
        }

        /// <summary>One finger: it touches down at one point, moves to the other over the frames, and lifts.</summary>
        static void Drag(Vector2 from, Vector2 to, int frames)
        {
            Vector2 last = from;
            // Runs frames + 1 steps. Step 0 touches down with zero delta, and each later step
            // moves by an equal share: from 0,0 to 100,0 over 10 frames moves 10 per step.
            for (int i = 0; i <= frames; i++)
            {
                Vector2 p = from + (to - from) * ((float)i / frames);
                Input.SetTouches(new Touch { position = p, deltaPosition = p - last, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
                last = p;
                Frames(1);
            }
        }

        /// <summary>Two fingers about the screen's centre move from one distance apart to the other.</summary>
        static void Pinch(float from, float to, int frames)
        {
            Vector2 c = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            float last = from;
            for (int i = 0; i <= frames; i++)
            {
                // Each finger stands d/2 from the centre on the horizontal axis and moves by half
                // the change in distance, in opposite directions. Going from 100 to 200 over 10
                // frames adds 10 to the distance per frame, or 5 per finger.
                float d = from + (to - from) * i / frames;
                Vector2 half = new Vector2(d / 2f, 0), move = new Vector2((d - last) / 2f, 0);
                TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
                Input.SetTouches(new Touch { fingerId = 0, position = c - half, deltaPosition = move * -1f, phase = phase },
                    new Touch { fingerId = 1, position = c + half, deltaPosition = move, phase = phase });
                last = d;
                Frames(1);
            }
        }

        static void Screen()
        {
            // Prints the GUI lines recorded in the last pass, then the text of every enabled Text
            // on an object active in the hierarchy.
            foreach (string l in GUI.LastPass) Host.Output(l);
            foreach (Text t in Host.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled))
                Host.Output("text " + t.gameObject.name + ": " + t.text);
        }

        static void Render()
        {
            // Prints each public static field of RenderSettings, formatted by Value.
            foreach (FieldInfo f in typeof(RenderSettings).GetFields(BindingFlags.Public | BindingFlags.Static))
                Host.Output(f.Name + " = " + Value(f.GetValue(null)));
        }

        /// <summary>The object's state and its components' public values of simple types, with material properties.</summary>
        public static void Show(GameObject g)
        {
            Transform t = g.transform;
            Host.Output(g.name + " active " + g.activeSelf + " (in hierarchy " + g.activeInHierarchy + ") tag " + g.tag);
            Host.Output("  position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
            foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                Host.Output("  " + c.GetType().Name);
                // Gathers public instance fields, plus public properties that take no index and
                // are not declared on Component or UnityEngine.Object, each wrapped as a getter
                // that runs later.
                IEnumerable<(string, Func<object>)> members = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, (Func<object>)(() => f.GetValue(c))))
                    .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
                        .Select(p => (p.Name, (Func<object>)(() => p.GetValue(c)))));
                foreach ((string name, Func<object> get) in members)
                {
                    object v;
                    // Skips a getter that throws, and leaves out values that Value cannot format.
                    try { v = get(); }
                    catch (Exception) { continue; }
                    string s = Value(v);
                    if (s != null) Host.Output("    " + name + " = " + s);
                }
            }
        }

        static string Value(object v)
        {
            // Returns the text to print, or null for a type it does not format, which Show then
            // leaves out.
            if (v == null) return "null";
            if (v is Material m) return m.Describe();
            if (v is Material[] ms) return string.Join("; ", ms.Select(x => x.Describe()));
            // A destroyed engine object tests false and prints as null.
            if (v is UnityEngine.Object o) return o ? o.ToString() : "null";
            // Prints up to four decimals with trailing zeros dropped: 0.123456 prints as 0.1235
            // and 2.5 as 2.5.
            if (v is float f) return f.ToString("0.####", CultureInfo.InvariantCulture);
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.Namespace == "UnityEngine" && t.IsValueType) return v.ToString();
            // Lists only arrays of primitive or enum elements, formatting each element again
            // through Value.
            if (v is IEnumerable e && t.IsArray && (t.GetElementType().IsPrimitive || t.GetElementType().IsEnum))
                return "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]";
            return null;
        }
    }
}
