// The host: plays Unity's part for the game's scripts. It builds the levels, runs frames, prints the
// object tree (the screen) and clicks and types (the player's hand) through NGUI's UICamera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    public static class PlayerHost
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// The root objects of a level, from the level's description (Levels/&lt;name&gt;.txt): each
        /// "== Name" starts a root, described as a view (ViewBuilder).
        /// </summary>
        static List<KeyValuePair<string, List<string>>> LevelRoots(string name)
        {
            Stream stream = typeof(PlayerHost).Assembly.GetManifestResourceStream("Levels." + name + ".txt");
            if (stream == null) return null;
            List<KeyValuePair<string, List<string>>> roots = new List<KeyValuePair<string, List<string>>>();
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("== ")) roots.Add(new KeyValuePair<string, List<string>>(line.Substring(3).Trim(), new List<string>()));
                    else if (roots.Count > 0) roots[roots.Count - 1].Value.Add(line);
                }
            }
            return roots;
        }

        /// <summary>Sets the engine up: the level list and the level builder. Loads nothing.</summary>
        public static void Install()
        {
            // Numbered as the scripts number them: NickInfoController takes level 1 for the game scene.
            EngineHost.LevelNames.Clear();
            EngineHost.LevelNames.AddRange(new[] { "Level_0", "Level_1", "Splash" });
            EngineHost.LevelBuilder = BuildLevel;
        }

        /// <summary>Builds the named level's root objects (as the engine asks on Application.LoadLevel).</summary>
        public static void BuildLevel(string name)
        {
            List<KeyValuePair<string, List<string>>> roots = LevelRoots(name);
            if (roots == null) { Debug.LogError("Unknown level " + name); return; }
            foreach (KeyValuePair<string, List<string>> root in roots) ViewBuilder.Build(root.Value, root.Key, false);
            foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>()) cam.tag = "MainCamera";
        }

        /// <summary>Starts the first level, as the player does on launch.</summary>
        public static void Start()
        {
            Install();
            Application.LoadLevel("Splash");
            EngineHost.Step(0f);
        }

        /// <summary>Runs frames for that long, in real time, so that replies from the network arrive meanwhile.</summary>
        public static void Wait(float seconds)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (float t = 0f; t < seconds; t += FrameTime)
            {
                EngineHost.Step(FrameTime);
                int ahead = (int)((t + FrameTime) * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
        }

        /// <summary>
        /// The active object at a path, as GameObject.Find takes it, where a part "Name#2" is the second
        /// active object of that name among its siblings (in the first part, among the scene's objects).
        /// </summary>
        public static GameObject Find(string path)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(path, "#[0-9]+(/|$)")) return GameObject.Find(path);
            string[] parts = path.TrimStart('/').Split('/');
            int n, seen = 0;
            string name = Part(parts[0], out n);
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go.name != name || path.StartsWith("/") && go.transform.parent != null || n > 0 && ++seen != n) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    int m, count = 0;
                    string child = Part(parts[i], out m);
                    Transform next = null;
                    foreach (Transform c in t)
                        if (c.name == child && c.gameObject.activeInHierarchy && ++count == Math.Max(m, 1)) { next = c; break; }
                    t = next;
                }
                if (t != null) return t.gameObject;
                if (n > 0) return null;
            }
            return null;
        }

        /// <summary>A path's part: the name, and the number after '#' (0 when it has none).</summary>
        static string Part(string part, out int n)
        {
            int hash = part.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out n) || n < 1) { n = 0; return part; }
            return part.Substring(0, hash);
        }

        /// <summary>A press and release on the object, delivered through NGUI's UICamera as a touch.</summary>
        public static bool Click(string path)
        {
            GameObject target = Find(path);
            if (target == null) { Console.WriteLine("no active object " + path); return false; }
            Click(target);
            return true;
        }

        /// <summary>A press and release on the object, as Click(path) does.</summary>
        public static void Click(GameObject target)
        {
            // The views carry no authored colliders; a button in the real view has one.
            if (target.GetComponent<Collider>() == null) target.AddComponent<BoxCollider>();
            Camera cam = UICamera.mainCamera;
            if (cam != null) Input.SimulateMouse(cam.WorldToScreenPoint(target.transform.position));
            EngineHost.PointerTarget = target;
            Input.SimulateKeyDown(KeyCode.Mouse0);
            EngineHost.Step(FrameTime);
            Input.SimulateKeyUp(KeyCode.Mouse0);
            EngineHost.Step(FrameTime);
            EngineHost.PointerTarget = null;
        }

        /// <summary>A press on one object, a move and a release over the other, as a finger drags the first onto the second.</summary>
        public static bool Drag(string from, string to)
        {
            GameObject source = Find(from), target = Find(to);
            if (source == null || target == null) { Console.WriteLine("no active object " + (source == null ? from : to)); return false; }
            Drag(source, target);
            return true;
        }

        /// <summary>A press on the object, a move by that offset (screen pixels) and a release there, as a finger drags it.</summary>
        public static bool Drag(string path, Vector2 offset)
        {
            GameObject source = Find(path);
            if (source == null) { Console.WriteLine("no active object " + path); return false; }
            Drag(source, source, offset);
            return true;
        }

        /// <summary>A drag of one object onto another, as Drag(path, path) does.</summary>
        public static void Drag(GameObject source, GameObject target) { Drag(source, target, new Vector2(20f, 20f)); }

        static void Drag(GameObject source, GameObject target, Vector2 offset)
        {
            foreach (GameObject go in new[] { source, target })
                if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
            Camera cam = UICamera.mainCamera;
            Vector2 start = cam != null ? (Vector2)cam.WorldToScreenPoint(source.transform.position) : Vector2.zero;
            Input.SimulateMouse(start);
            EngineHost.PointerTarget = source;
            Input.SimulateKeyDown(KeyCode.Mouse0);
            EngineHost.Step(FrameTime);
            // At most 20 pixels a frame, as a finger moves.
            int steps = Math.Max(1, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(offset.x), Mathf.Abs(offset.y)) / 20f));
            EngineHost.PointerTarget = target;
            for (int i = 1; i <= steps; i++)
            {
                Input.SimulateMouse(start + offset * i / steps);
                EngineHost.Step(FrameTime);
            }
            Input.SimulateKeyUp(KeyCode.Mouse0);
            EngineHost.Step(FrameTime);
            EngineHost.PointerTarget = null;
        }

        /// <summary>
        /// A stroke of the pointer on the screen, touching nothing: a press at the first point, a
        /// frame at each point after it and a release at the last, as a finger or the mouse draws it.
        /// </summary>
        public static void Swipe(params Vector2[] points)
        {
            Input.SimulateMouse(points[0]);
            Input.SimulateKeyDown(KeyCode.Mouse0);
            EngineHost.Step(FrameTime);
            for (int i = 1; i < points.Length; i++)
            {
                Input.SimulateMouse(points[i]);
                EngineHost.Step(FrameTime);
            }
            Input.SimulateKeyUp(KeyCode.Mouse0);
            EngineHost.Step(FrameTime);
        }

        /// <summary>A key goes down and comes up, over a frame each, as a key pressed on the keyboard.</summary>
        public static void Key(KeyCode key)
        {
            Input.SimulateKeyDown(key);
            EngineHost.Step(FrameTime);
            Input.SimulateKeyUp(key);
            EngineHost.Step(FrameTime);
        }

        /// <summary>Sets an input field's text (or a label's, where the field is a bare label).</summary>
        public static bool Type(string path, string text)
        {
            GameObject target = Find(path);
            if (target == null) { Console.WriteLine("no active object " + path); return false; }
            UIInput input = target.GetComponent<UIInput>() ?? target.GetComponentInChildren<UIInput>();
            if (input != null) input.text = text;
            else
            {
                UILabel label = target.GetComponent<UILabel>() ?? target.GetComponentInChildren<UILabel>();
                if (label == null) { Console.WriteLine("no input at " + path); return false; }
                label.text = text;
            }
            EngineHost.Step(FrameTime);
            return true;
        }

        /// <summary>The active object tree, with each label's text, each sprite's name and each input's value.</summary>
        public static string Tree(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
                foreach (GameObject root in EngineHost.Roots()) Print(root.transform, 0, sb);
            else
            {
                GameObject go = Find(path);
                if (go == null) return "no active object " + path + "\n";
                Print(go.transform, 0, sb);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The object's name as a path's part: "Name#n" where active objects of that name repeat among its
        /// siblings (among the scene's objects for a root), as Find takes it.
        /// </summary>
        static string Numbered(Transform t)
        {
            List<Transform> same = new List<Transform>();
            if (t.parent != null) { foreach (Transform c in t.parent) if (c.name == t.name && c.gameObject.activeInHierarchy) same.Add(c); }
            else foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) if (go.name == t.name) same.Add(go.transform);
            return same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(Numbered(t));
            UIInput input = t.GetComponent<UIInput>();
            if (input != null) sb.Append(" [input \"").Append(input.text).Append("\"]");
            UILabel label = t.GetComponent<UILabel>();
            if (label != null && label.enabled) sb.Append(" [label \"").Append(label.text.Replace("\n", "\\n")).Append("\"]");
            UISprite sprite = t.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled && sprite.spriteName.Length > 0) sb.Append(" [sprite ").Append(sprite.spriteName).Append(']');
            sb.Append('\n');
            foreach (Transform child in t) Print(child, depth + 1, sb);
        }
    }
}
