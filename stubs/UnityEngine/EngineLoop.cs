// Stand-in for the engine's frame loop and coroutines, with Time, Input, KeyCode, Screen,
// Application and Debug. Members marked HOST are not engine API: the host drives the game with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>HOST: runs frames and ends the scene.</summary>
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static int Frame;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// HOST: Start once on behaviours not yet started, Update, coroutines, end-of-frame coroutines,
        /// then the one-frame input edges clear.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (!mb.started && IsLive(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.started && IsLive(mb))
                {
                    Call(mb, "Update");
                }
            }
            StepCoroutines(false);
            StepCoroutines(true);
            Input.ClearEdges();
        }

        /// <summary>HOST: ends the scene: OnDestroy on every behaviour, then everything is forgotten.</summary>
        public static void Reset()
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                Call(mb, "OnDestroy");
            }
            GameObject.All.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Frame = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.Clear();
            Camera.main = null;
            Application.QuitRequested = false;
            Application.OpenedURLs.Clear();
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// A routine waiting on null or WaitForSeconds resumes from the next frame on; one waiting on
        /// WaitForEndOfFrame at the end of this frame. A routine of an inactive object is stopped.
        /// </summary>
        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (!co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (!endOfFrame && (co.frame == Frame || Time.time < co.resumeAt || (co.wait is Coroutine inner && !inner.done)))
                {
                    continue;
                }
                co.MoveNext();
            }
            Coroutines.RemoveAll(c => c.done);
        }

        private static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m != null && m.GetParameters().Length == 0)
            {
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        /// <summary>Finds an instance method by name in the type or its bases, private too.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs nested.</summary>
        internal void MoveNext()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                frame = EngineLoop.Frame;
                resumeAt = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        private static readonly bool[] down = new bool[3];
        private static readonly bool[] up = new bool[3];
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Screen pixels; HOST sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>HOST: sets the matching down or up edge for this frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            (down ? Input.down : up)[button] = true;
        }

        /// <summary>HOST: a key edge for this frame.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void ClearEdges()
        {
            Array.Clear(down);
            Array.Clear(up);
            keysDown.Clear();
        }

        internal static void Clear()
        {
            ClearEdges();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>HOST: set by Quit.</summary>
        public static bool QuitRequested;
        /// <summary>HOST: every URL OpenURL was given.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
            OpenedURLs.Add(url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
    }
}
