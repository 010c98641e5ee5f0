// Stand-in for Unity's engine: time, screen, input, application, camera, colliders, GUI,
// and plain stand-ins that print what they do for audio and the Android bridge.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    /// <summary>
    /// Only Escape exists here, while Unity's KeyCode has many more keys.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? keyDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Any UI culture other than Japanese gives English here, whereas Unity reports many more
        /// languages.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

        // The level is loaded at the end of the frame.
        public static void LoadLevel(string name) => Player.pendingLevel = name;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        // Perspective with a vertical field of view of 60°; pixels count from the bottom left.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(30 * Mathf.Deg2Rad);
            var local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height,
                                    (position.y / Screen.height * 2 - 1) * tan, 1);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * 0.3f, direction);   // from the near clip plane
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color { a = 0.5f };
    }

    public class GUIText : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public void Play() => Console.WriteLine($"sound: {clip?.name}");
        /// <summary>
        /// Stop does nothing here, while Unity's halts playback; PlayOneShot below also ignores its
        /// volume.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volume) => Console.WriteLine($"sound: {clip.name}");
    }

    public class LineRenderer : Component { }

    // The Java side (the activity and its ads) is not here: calls are printed.
    public class AndroidJavaObject
    {
        internal readonly string javaName;

        internal AndroidJavaObject(string javaName) { this.javaName = javaName; }

        public void Call(string methodName, params object[] args) => Console.WriteLine(
            $"android: {javaName}.{methodName}({string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)))})");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// Returns a new object named after the field, instead of reading the Java static field as
        /// Unity does.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(javaName + "." + fieldName);
    }
}
