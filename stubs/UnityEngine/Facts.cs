// Stand-in for what a saved Unity scene or prefab holds (Unity's scene files are not written here): scene and prefab
// facts, one a line, read by scene wiring (see README "Scene and prefab facts"). A scene's facts come from the host's
// table; a prefab's are the text of its .prefab file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class Facts
    {
        internal static Facts scene = new Facts(new string[0]), prefab;
        readonly List<string[]> lines = new List<string[]>();

        public Facts(IEnumerable<string> text)
        {
            foreach (string line in text)
            {
                string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray();
                if (words.Length > 0 && !words[0].StartsWith("#")) lines.Add(words);
            }
        }

        static IEnumerable<string[]> All() { return (prefab == null ? Enumerable.Empty<string[]>() : prefab.lines).Concat(scene.lines); }

        // The words after "Type.field" (or "Type/child"), for the component's type or one of its bases.
        internal static string[] For(Type type, string member, char separator)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (string[] words in All())
                    if (words[0] == t.Name + separator + member) return words.Skip(1).ToArray();
            return null;
        }

        internal static IEnumerable<KeyValuePair<string, string[]>> Children(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (string[] words in All())
                    if (words[0].StartsWith(t.Name + "/")) yield return new KeyValuePair<string, string[]>(words[0].Substring(t.Name.Length + 1), words.Skip(1).ToArray());
        }

        internal static Type TypeNamed(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            throw new ArgumentException("fact names an unknown component: " + name);
        }

        // Words that add components (`Image`), name the object (`name=Stuff-WEAPON`), move it under a sibling (`parent=X`) or set a component's serialized
        // value (`ItemObjectOnChar.place=WEAPON`).
        internal static void AddComponents(GameObject go, IEnumerable<string> words)
        {
            foreach (string word in words)
                if (char.IsUpper(word[0]) && !word.Contains("=") && go.Find(TypeNamed(word)) == null) go.AddComponent(TypeNamed(word));
            foreach (string word in words.Where(w => w.Contains("=") && w.Length > 1))
            {
                string[] pair = word.Split(new[] { '=' }, 2), member = pair[0].Split('.');
                if (member[0] == "name") { go.name = pair[1]; continue; }
                if (member[0] == "parent") continue;
                Component c = go.GetComponent(TypeNamed(member[0]));
                // A listener set in the scene: `Toggle.onValueChanged=Script.Method`, `Button.onClick=Script.Method(4)`, on the
                // script above it, with the number that the scene gives it.
                object listened = c.GetType().GetProperty(member[1])?.GetValue(c);
                string[] call = pair[1].TrimEnd(')').Split('.', '(');
                Events.UnityAction heard = () => Engine.CallMessage(go.GetComponentInParent(TypeNamed(call[0])), call[1], call.Length > 2 ? (object)int.Parse(call[2]) : null);
                if (listened is Events.UnityEvent<bool>) ((Events.UnityEvent<bool>)listened).AddListener(v => heard());
                else if (listened is Events.UnityEvent) ((Events.UnityEvent)listened).AddListener(heard);
                else Set(c, member[1], type => Value(type, pair[1]));
            }
        }

        // A component's serialized member (field, public or private, or property) set to what `make` gives for its type.
        static void Set(Component c, string member, Func<Type, object> make)
        {
            FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) f.SetValue(c, make(f.FieldType));
            else c.GetType().GetProperty(member).SetValue(c, make(c.GetType().GetProperty(member).PropertyType));
        }

        // The scene's root objects named by `root NAME Component...` lines.
        internal IEnumerable<GameObject> MakeRoots()
        {
            foreach (string[] words in lines.Where(w => w[0] == "root"))
            {
                GameObject go = new GameObject(words[1]);
                go.activeSelf = false;
                AddComponents(go, words.Skip(2));
                yield return go;
            }
        }

        // A prefab's own lines: its tag, components (`SpriteRenderer sprite`: the named members hold a blank asset; a sprite
        // has the size of a tile's art, 100 pixels: one unit at Unity's 100 pixels per unit),
        // children (`/path Component...`); its `Type.field` lines apply while its components are wired.
        internal void BuildPrefab(GameObject asset)
        {
            Facts outer = prefab;
            prefab = this;
            foreach (string[] words in lines)
            {
                if (words[0] == "tag") asset.tag = words[1];
                else if (words[0].StartsWith("/")) AddComponents(Path(asset.transform, words[0].Substring(1)), words.Skip(1));
                else if (!words[0].Contains(".") && !words[0].Contains("/"))
                {
                    Component c = asset.Find(TypeNamed(words[0])) ?? asset.AddComponent(TypeNamed(words[0]));
                    foreach (string member in words.Skip(1))
                        Set(c, member, type => type == typeof(Sprite) ? Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)) : Activator.CreateInstance(type, true));
                }
            }
            prefab = outer;
        }

        static GameObject Path(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, !t.root.gameObject.isAsset).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }

        // A serialized value: numbers, text, true/false, enum names, an asset by its Resources path; a list or array takes them comma-separated.
        internal static object Value(Type type, string text)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && typeof(IList).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
            if (element == null) return Scalar(type, text);
            object[] items = text.Split(',').Select(s => Scalar(element, s.Trim())).ToArray();
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object o in items) list.Add(o);
            return list;
        }

        static object Scalar(Type type, string text)
        {
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(text, type);
            return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        internal static void MakeChildren(Component c)
        {
            foreach (var child in Children(c.GetType()))
                if (c.transform.Find(child.Key) == null) AddComponents(Path(c.transform, child.Key), child.Value);
        }
    }
}
