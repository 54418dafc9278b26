// Stand-in for the Unity engine (not the engine itself): assets, sound, camera, rendering and the
// console. Nothing is drawn; sounds are printed.
using StbImageSharp;

namespace UnityEngine {
    public class Texture2D : Object {
        private ImageResult image;

        public Texture2D(int width, int height) {
        }

        public int width => image.Width;
        public int height => image.Height;

        public bool LoadImage(byte[] data) {
            image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            return true;
        }

        /// <summary>(0, 0) is the bottom-left pixel.</summary>
        public Color GetPixel(int x, int y) {
            int i = ((height - 1 - y) * width + x) * 4;
            byte[] d = image.Data;
            return new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
        }
    }

    public static class Resources {
        /// <summary>An asset named for a file in the program's Resources folder, else null.</summary>
        public static T Load<T>(string name) where T : Object, new() {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder).Any(f => Path.GetFileNameWithoutExtension(f) == name);
            return found ? new T { name = name } : null;
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Component {
        public float volume = 1;

        /// <summary>The sound device's stand-in: prints the clip's name.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
            if (clip != null) {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public class Animator : Component {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => Values[name] = value;
        public void SetFloat(string name, float value) => Values[name] = value;
        public void SetTrigger(string name) => Values[name] = true;
    }

    public class SpriteRenderer : Component {
        public Color color = new Color(1, 1, 1);
    }

    public class RectTransform : Component {
        public Vector2 sizeDelta;
    }

    public class Camera : Component {
        public float orthographicSize = 5;

        public Vector3 ViewportToWorldPoint(Vector3 p) {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (2 * p.x - 1) * orthographicSize * aspect, at.y + (2 * p.y - 1) * orthographicSize, at.z + p.z);
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Only the editor draws gizmos; here they do nothing.</summary>
    public static class Gizmos {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) {
        }
        public static void DrawSphere(Vector3 center, float radius) {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Color color = new Color(1, 1, 1);
    }
}
