// Stand-in for the Unity player: it loads a scene, runs the frame loop (Start, Update, coroutines,
// invokes, destroys) and, in place of a renderer, mouse and keyboard, prints the screen as text and
// takes typed commands. Tests call the same public methods that the commands call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The clock moves by this fixed step each frame, whatever real time passes, unlike a Unity
        /// player, whose Time.time follows the wall clock. Sixty frames make one second, so an
        /// Invoke due in 1 s fires after about wait 60.
        /// </summary>
        const float FRAME_TIME = 1f / 60f;

        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<(GameObject target, float due)> destroys = new List<(GameObject, float)>();
        internal static bool quitting;

        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>
        /// The engine clock, in seconds.
        /// </summary>
        public static float time { get; private set; }

        /// <summary>
        /// Every error printed since the scene was loaded.
        /// </summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>
        /// Loads the scene, runs a frame, then one command a line from standard input, each followed
        /// by a frame, until the input ends or the program quits.
        /// </summary>
        public static void Run(Action load_scene)
        {
            LoadScene(load_scene);
            Frame();
            string line;
            while (!quitting && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Command(line);
                // Frames run only after a command, one per command, so time stands still while the
                // program waits for input. A Unity player keeps running frames on its own.
                Frame();
            }
        }

        /// <summary>
        /// Destroys what the previous scene left, but for DontDestroyOnLoad objects, then builds the
        /// new one.
        /// </summary>
        public static void LoadScene(Action load_scene)
        {
            foreach (GameObject game_object in objects.ToArray())
                if (game_object.transform.parent is null && !game_object.kept) DestroyNow(game_object);
            destroys.Clear();
            errors.Clear();
            quitting = false;
            Safely(load_scene);
        }

        public static void Frame()
        {
            Starts();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.live && behaviour.started) Send(behaviour, "Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine)) continue;
                if (!coroutine.owner.gameObject.activeInHierarchy || !Step(coroutine)) coroutines.Remove(coroutine);
            }

            InputAction.Update();

            foreach (Invoke invoke in invokes.ToArray())
            {
                if (!invokes.Contains(invoke) || invoke.due > time) continue;
                if (invoke.owner.destroyed) { invokes.Remove(invoke); continue; }
                invoke.due += invoke.rate;
                if (invoke.rate <= 0f) invokes.Remove(invoke);
                Send(invoke.owner, invoke.method);
            }

            foreach (var destroy in destroys.ToArray())
            {
                if (destroy.due > time) continue;
                destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }

            time += FRAME_TIME;
        }

        /// <summary>
        /// Start runs before the first Update, and so before any input reaches the script.
        /// </summary>
        static void Starts()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        public static void Wait(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>
        /// Runs one typed command; an unknown command or path gets one line saying so.
        /// </summary>
        public static void Command(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            // Only type takes a text after its PATH; elsewhere the whole rest is the PATH.
            string path = words.Length > 1 ? words[1] : null;
            string[] path_and_text = (path ?? "").Split(new[] { ' ' }, 2);
            switch (words[0])
            {
                case "show": Console.Write(Show(path)); return;
                case "wait" when int.TryParse(path, out int frames): Wait(frames); return;
                case "press" when path == "tab": Press(path); return;
                case "hold" when path == "tab": Hold(path); return;
                case "release" when path == "tab": Release(path); return;
                case "click" when path != null: Click(path); return;
                case "type" when path != null: Type(path_and_text[0], path_and_text.Length > 1 ? path_and_text[1] : ""); return;
                case "hover" when path != null: Hover(path); return;
                case "leave" when path != null: Leave(path); return;
                case "": return;
            }
            Console.WriteLine("unknown command: " + line);
        }

        /// <summary>
        /// A Button's onClick, or a Toggle flipped; nothing when it is locked.
        /// </summary>
        public static bool Click(string path)
        {
            Starts();
            Selectable selectable = Find(path)?.GetComponent<Selectable>();
            if (!Usable(path, selectable)) return false;
            // The onClick listeners are called directly: no pointer enter, down, up or exit
            // handlers run and nothing gets selected, unlike a real mouse click through Unity's
            // event system.
            if (selectable is Button button) Safely(() => button.onClick.Invoke());
            else if (selectable is Toggle toggle) Safely(() => toggle.isOn = !toggle.isOn);
            else return Refuse(path, "cannot be clicked");
            return true;
        }

        /// <summary>
        /// An input field is selected, then its text set; a slider gets the value, a dropdown the
        /// option index.
        /// </summary>
        public static bool Type(string path, string text)
        {
            Starts();
            Selectable selectable = Find(path)?.GetComponent<Selectable>();
            if (!Usable(path, selectable)) return false;
            switch (selectable)
            {
                case TMP_InputField input_field:
                    Safely(() => { input_field.Select(); input_field.text = text; });
                    return true;
                case Slider slider when float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                    Safely(() => slider.value = value);
                    return true;
                case TMP_Dropdown dropdown when int.TryParse(text, out int index):
                    Safely(() => dropdown.value = index);
                    return true;
            }
            return Refuse(path, "cannot take " + text);
        }

        /// <summary>
        /// The mouse moves onto the object and its pointer enter handlers run.
        /// </summary>
        public static bool Hover(string path)
        {
            Starts();
            GameObject target = Find(path);
            if (target is null) return Refuse(path, "is not on the screen");
            Input.mousePosition = target.transform.position;
            foreach (IPointerEnterHandler handler in target.components.OfType<IPointerEnterHandler>().ToArray())
                Safely(() => handler.OnPointerEnter(new PointerEventData()));
            return true;
        }

        public static bool Leave(string path)
        {
            Starts();
            GameObject target = Find(path);
            if (target is null) return Refuse(path, "is not on the screen");
            foreach (IPointerExitHandler handler in target.components.OfType<IPointerExitHandler>().ToArray())
                Safely(() => handler.OnPointerExit(new PointerEventData()));
            return true;
        }

        public static void Press(string key)
        {
            Starts();
            InputAction.Key(key, true);
            InputAction.Key(key, false);
        }

        public static void Hold(string key)
        {
            Starts();
            InputAction.Key(key, true);
        }

        public static void Release(string key)
        {
            Starts();
            InputAction.Key(key, false);
        }

        /// <summary>
        /// The first active object, depth first, whose path of names ends with PATH; with [N] after
        /// the last name, the Nth such object (from 1).
        /// </summary>
        public static GameObject Find(string path)
        {
            int number = 1;
            Match index = Regex.Match(path, @"^(.*)\[([1-9][0-9]*)\]$");
            if (index.Success) (path, number) = (index.Groups[1].Value, int.Parse(index.Groups[2].Value));
            return Roots().SelectMany(root => Find(root, "", path)).Skip(number - 1).FirstOrDefault();
        }

        /// <summary>
        /// Every active object (below PATH), indented by depth, with the state of its parts.
        /// </summary>
        public static string Show(string path = null)
        {
            StringBuilder screen = new StringBuilder();
            if (path == null)
            {
                foreach (GameObject root in Roots()) Show(root, 0, screen);
            }
            else
            {
                GameObject target = Find(path);
                if (target is null) return "no active object " + path + "\n";
                Show(target, 0, screen);
            }
            return screen.ToString();
        }

        static IEnumerable<GameObject> Roots() =>
            objects.Where(game_object => game_object.transform.parent is null && game_object.activeInHierarchy).ToArray();

        static IEnumerable<GameObject> Find(GameObject game_object, string prefix, string path)
        {
            if (!game_object.activeInHierarchy) yield break;
            string full_path = prefix + game_object.name;
            if (full_path == path || full_path.EndsWith("/" + path)) yield return game_object;
            foreach (Transform child in game_object.transform.children)
                foreach (GameObject found in Find(child.gameObject, full_path + "/", path))
                    yield return found;
        }

        static void Show(GameObject game_object, int depth, StringBuilder screen)
        {
            if (!game_object.activeInHierarchy) return;
            List<string> parts = new List<string>();
            Transform transform = game_object.transform;
            if (transform.localPosition.x != 0f || transform.localPosition.y != 0f)
                parts.Add("at (" + Number(transform.localPosition.x) + ", " + Number(transform.localPosition.y) + ")");
            if (transform is RectTransform rect && (rect.sizeDelta.x != 0f || rect.sizeDelta.y != 0f))
                parts.Add("size " + Number(rect.sizeDelta.x) + "x" + Number(rect.sizeDelta.y));
            foreach (Component component in game_object.components)
            {
                string part = Part(component);
                if (part == null) continue;
                if (component is Selectable selectable && !selectable.interactable) part += " locked";
                parts.Add(part);
            }
            screen.Append(new string(' ', depth * 2)).Append(game_object.name);
            if (parts.Count > 0) screen.Append(": ").Append(string.Join(", ", parts));
            screen.Append('\n');
            foreach (Transform child in transform.children.ToArray()) Show(child.gameObject, depth + 1, screen);
        }

        static string Part(Component component)
        {
            switch (component)
            {
                case Button button: return "button " + Quote(button.GetComponentInChildren<TMP_Text>()?.text ?? "");
                case Toggle toggle: return "toggle " + (toggle.isOn ? "on" : "off");
                case TMP_InputField input_field: return "input " + Quote(input_field.text) + (input_field.isFocused ? " focused" : "");
                case Slider slider: return "slider " + Number(slider.value);
                case TMP_Dropdown dropdown:
                    return "dropdown " + Quote(dropdown.value >= 0 && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "");
                case TMP_Text text: return "text " + Quote(text.text);
                case Image image: return "image " + (image.sprite == null ? "none" : image.sprite.name);
                case AudioSource audio:
                    return "audio " + (audio.clip == null ? "none" : audio.clip.name) + " " + Number(audio.volume) + (audio.isPlaying ? " playing" : " stopped");
            }
            return null;
        }

        static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";

        static string Number(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);

        static bool Usable(string path, Selectable selectable)
        {
            if (selectable is null) return Refuse(path, "is not an active control");
            if (!selectable.interactable) return Refuse(path, "is locked");
            return true;
        }

        static bool Refuse(string path, string reason)
        {
            Console.WriteLine(path + " " + reason);
            return false;
        }

        /// <summary>
        /// Copies the object and its children; public and [SerializeField] fields are copied, with
        /// references into the copied tree pointed at their copies; UnityEvents start empty.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component component) CopyFields(component, (Component)pair.Value, copies);
            copy.transform.SetParentQuietly(parent);
            Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]);
            copy.activeSelf = original.activeSelf;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component is Transform) continue;
                Component component_copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(component_copy);
                if (component_copy is MonoBehaviour behaviour) behaviours.Add(behaviour);
                copies[component] = component_copy;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, copies).transform.SetParentQuietly(copy.transform);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            bool engine_type = from.GetType().Assembly == typeof(Engine).Assembly;
            for (System.Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized) continue;
                    if (!engine_type && !field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), copies));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                // Unity's Instantiate keeps listeners set in the editor and drops only those added
                // by AddListener; here every listener is dropped.
                case Events.UnityEventBase unity_event: return Activator.CreateInstance(unity_event.GetType());
                case Object unity_object: return copies.TryGetValue(unity_object, out Object copy) ? copy : unity_object;
                // Only generic lists are rebuilt item by item. An array, or an instance of a plain
                // serializable class, comes back as the same object shared with the original,
                // whereas Unity's Instantiate gives the copy its own.
                case IList list when value.GetType().IsGenericType:
                    IList list_copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) list_copy.Add(CopyValue(item, copies));
                    return list_copy;
            }
            return value;
        }

        /// <summary>
        /// Brings each script below the object in line with whether its object is active in the
        /// hierarchy: Awake and OnEnable, or OnDisable.
        /// </summary>
        internal static void Refresh(GameObject game_object)
        {
            foreach (Component component in game_object.components.ToArray())
                if (component is MonoBehaviour behaviour && !behaviour.destroyed) behaviour.SetLive(game_object.activeInHierarchy);
            foreach (Transform child in game_object.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void DestroyNow(GameObject game_object)
        {
            if (game_object is null || game_object.destroyed) return;
            game_object.destroyed = true;
            Refresh(game_object);
            Forget(game_object);
            game_object.transform.SetParentQuietly(null);
        }

        static void Forget(GameObject game_object)
        {
            game_object.destroyed = true;
            objects.Remove(game_object);
            foreach (Component component in game_object.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour) behaviours.Remove(behaviour);
            }
            foreach (Transform child in game_object.transform.children.ToArray()) Forget(child.gameObject);
        }

        /// <summary>
        /// One step of a coroutine; false once it has ended.
        /// </summary>
        internal static bool Step(Coroutine coroutine)
        {
            try
            {
                return coroutine.routine.MoveNext();
            }
            catch (Exception exception)
            {
                Report(exception);
                return false;
            }
        }

        /// <summary>
        /// Calls a script's message (Awake, Start, Update...) by name, if it has one.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (System.Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method != null) Safely(() => method.Invoke(behaviour, null));
        }

        /// <summary>
        /// Runs a script's callback; an exception is printed as Unity's console would, and kept.
        /// </summary>
        internal static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Report(exception);
            }
        }

        static void Report(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
            Error(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }

        internal static void Error(string message)
        {
            errors.Add(message);
            Console.WriteLine(message);
        }
    }
}
