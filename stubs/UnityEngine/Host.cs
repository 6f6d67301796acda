// Stand-in for the Unity engine, which is not rebuilt here: the frame loop, coroutines and the
// host's entry (load the scene, set the input, run a frame), used only by the start and tests.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int yieldFrame;
        internal double resumeAt;
    }

    public static class Host
    {
        public const float Step = 0.02f;

        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>The GUI labels drawn in the last frame.</summary>
        public static IReadOnlyList<string> Labels { get { return GUI.labels; } }

        /// <summary>Destroys the old scene, resets time and input, then builds the new one.</summary>
        public static void Load(System.Action buildScene)
        {
            foreach (GameObject go in new List<GameObject>(GameObject.all)) { Object.Destroy(go); }
            coroutines.Clear();
            GUI.labels.Clear();
            Input.held.Clear();
            EndFrameInput();
            Time.now = 0;
            Time.frameCount = 0;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            buildScene();
        }

        /// <summary>Presses (down this frame) or releases (up this frame) a key or mouse button.
        /// Return and Backspace also type "\n" and "\b", as in Unity.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Input.held.Add(key))
            {
                Input.down.Add(key);
                if (key == KeyCode.Return) { Input.inputString += "\n"; }
                if (key == KeyCode.Backspace) { Input.inputString += "\b"; }
            }
            else if (!pressed && Input.held.Remove(key)) { Input.up.Add(key); }
        }

        public static void Type(string text) { Input.inputString += text; }

        public static void MoveMouse(float dx, float dy)
        {
            Input.axes["Mouse X"] = dx;
            Input.axes["Mouse Y"] = dy;
        }

        public static void PointMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

        /// <summary>One frame: Awake, Start, FixedUpdate, Update, the coroutines whose wait is over,
        /// OnGUI. The one-frame input is cleared after it.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.now += Step;
            GUI.labels.Clear();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awake) { continue; }
                b.awake = true;
                FillSerialized(b);
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awake && !b.started && b.enabled) { b.started = true; Send(b, "Start"); }
            }
            Send("FixedUpdate");
            Send("Update");
            foreach (Coroutine c in new List<Coroutine>(coroutines))
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    if (!c.owner) { coroutines.Remove(c); }
                    continue;
                }
                if (Time.frameCount > c.yieldFrame && Time.now >= c.resumeAt - 1e-6 && !Advance(c)) { coroutines.Remove(c); }
            }
            Send("OnGUI");
            EndFrameInput();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) { coroutines.Add(c); }
            return c;
        }

        static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) { return false; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.yieldFrame = Time.frameCount;
            c.resumeAt = Time.now + (wait == null ? 0 : wait.seconds);
            return true;
        }

        static void EndFrameInput()
        {
            Input.down.Clear();
            Input.up.Clear();
            Input.axes.Clear();
            Input.inputString = "";
        }

        static MonoBehaviour[] Behaviours() { return Object.FindObjectsOfType<MonoBehaviour>(); }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled) { Send(b, message); }
            }
        }

        // Messages are found by name whatever their access; inactive or destroyed objects get none.
        static void Send(MonoBehaviour b, string message)
        {
            if (!b || !b.gameObject.activeInHierarchy) { return; }
            System.Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (System.Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // As Unity's serialiser does: a null public or [SerializeField] field of a
        // [System.Serializable] class gets a new instance.
        static void FillSerialized(MonoBehaviour b)
        {
            for (System.Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    System.Type ft = f.FieldType;
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(System.NonSerializedAttribute), false);
                    if (serialized && ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(System.SerializableAttribute), false)
                        && ft.GetConstructor(System.Type.EmptyTypes) != null && f.GetValue(b) == null)
                    {
                        f.SetValue(b, System.Activator.CreateInstance(ft));
                    }
                }
            }
        }
    }
}
