// Stand-in for the Unity engine (not the engine itself): scenes, frames, coroutines, time and input,
// driven by the start program.
namespace UnityEngine {
    /// <summary>What the start program uses to drive the stand-in: its scene builders and its frames.</summary>
    public static class Engine {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        public static int FrameCount;
        public static bool QuitAsked;
        internal static string levelToLoad;
        internal static double Time => FrameCount * 0.02;

        /// <summary>Removes every object that DontDestroyOnLoad did not keep and builds the named scene.</summary>
        public static void Load(string name) {
            foreach (GameObject obj in Objects) {
                obj.destroying |= !obj.kept;
            }
            RemoveDestroyed();
            Application.loadedLevelName = name;
            Scenes[name]();
        }

        /// <summary>One frame of one fixed step.</summary>
        public static void Frame() {
            FrameCount++;
            StartPending();
            SendAll("FixedUpdate");
            Physics2D.Step();
            Resume(true);
            SendAll("Update");
            Resume(false);
            RemoveDestroyed();
            if (levelToLoad != null) {
                string name = levelToLoad;
                levelToLoad = null;
                Load(name);
            }
            Input.Down.Clear();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject obj) {
            return obj.activeInHierarchy && !obj.removed ? obj.components.OfType<MonoBehaviour>().Where(b => b.enabled && b.started).ToArray() : new MonoBehaviour[0];
        }

        private static void StartPending() {
            bool any = true;
            while (any) {
                any = false;
                foreach (GameObject obj in Objects.ToArray()) {
                    foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().ToArray()) {
                        if (!obj.activeInHierarchy || b.started) {
                            continue;
                        }
                        if (!b.awoken) {
                            b.awoken = any = true;
                            b.Send("Awake");
                        }
                        if (b.enabled) {
                            b.started = any = true;
                            b.Send("Start");
                        }
                    }
                }
            }
        }

        private static void SendAll(string message) {
            foreach (GameObject obj in Objects.ToArray()) {
                foreach (MonoBehaviour b in Behaviours(obj)) {
                    b.Send(message);
                }
            }
        }

        private static void Resume(bool fixedStep) {
            foreach (Coroutine co in Routines.ToArray()) {
                bool due = co.Waiting is WaitForFixedUpdate ? fixedStep
                    : !fixedStep && (co.Waiting is Coroutine other ? other.done : Time >= co.due);
                if (!co.done && !co.owner.gameObject.removed && due) {
                    co.Step();
                }
            }
            Routines.RemoveAll(co => co.done || co.owner.gameObject.removed);
        }

        private static void RemoveDestroyed() {
            foreach (GameObject obj in Objects.Where(o => o.Destroyed).ToArray()) {
                obj.removed = true;
                Objects.Remove(obj);
            }
        }
    }

    public static class Application {
        public static string loadedLevelName;

        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadLevel(string name) {
            Engine.levelToLoad = name;
        }

        public static void Quit() {
            Engine.QuitAsked = true;
        }
    }

    public static class Time {
        public const float deltaTime = 0.02f;
    }

    public enum KeyCode {
        Tab, Escape, Space, LeftArrow, RightArrow
    }

    public static class Input {
        /// <summary>Keys held in this frame, and those pressed in it; the start program sets them.</summary>
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) {
            return Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key) {
            return Down.Contains(key);
        }

        public static float GetAxis(string axis) {
            if (axis == "Jump") {
                return GetKey(KeyCode.Space) ? 1 : 0;
            }
            return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }
    }
}
