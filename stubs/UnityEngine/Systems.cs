// Stand-in for the Unity engine: Input, Application, SystemInfo, Resources, WWW, Camera, Physics, audio, particles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Fed from outside (host/, tests/): the mouse and the gyro.
    public static class Input
    {
        static bool _pressed, _downNext, _upNext, _down, _up;
        public static Vector3 mousePosition { get; private set; }
        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>
        /// Only button 0 is ever reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        // Press and release edges show at the next frame.
        public static void SetMouse(Vector3 screenPos, bool pressed)
        {
            mousePosition = screenPos;
            if (pressed && !_pressed) _downNext = true;
            if (!pressed && _pressed) _upNext = true;
            _pressed = pressed;
        }

        public static void SetGyro(Quaternion attitude) { gyro.attitude = attitude; }

        internal static void BeginFrame()
        {
            _down = _downNext;
            _up = _upNext;
            _downNext = _upNext = false;
        }

        internal static void Reset()
        {
            _pressed = _downNext = _upNext = _down = _up = false;
            mousePosition = Vector3.zero;
            gyro.enabled = false;
            gyro.attitude = Quaternion.identity;
        }
    }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // The save folder: a setting.
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistentData");
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// A fixed value here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// Only logs the address; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public enum DeviceType { Desktop }
    public enum GraphicsDeviceType { Null }

    // This machine's values; there is no graphics device.
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/class/dmi/id/product_name";
                return File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : Environment.MachineName;
            }
        }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        /// <summary>
        /// The GC's memory limit in megabytes (&gt;&gt; 20); Unity reports the machine's system
        /// memory.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Null; } }
        public static string graphicsDeviceVendor { get { return ""; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int maxTextureSize { get { return 16384; } }
        public static bool usesReversedZBuffer { get { return false; } }
    }

    // Served from a registry that host/ fills.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { _assets[path] = asset; }

        public static Object Load(string path)
        {
            Object o;
            return _assets.TryGetValue(path, out o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (o is T t) return t;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
            return null;
        }
    }

    // file:// reads the file, http:// fetches it in the background.
    public sealed class WWW
    {
        static readonly HttpClient _http = new HttpClient();
        readonly Task<byte[]> _task;
        string _error;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = Uri.UnescapeDataString(url.Substring(7));
                try { _task = Task.FromResult(File.ReadAllBytes(path)); }
                catch (Exception) { _error = "Couldn't open file " + path; _task = Task.FromResult(new byte[0]); }
            }
            else _task = Fetch(url);
        }

        async Task<byte[]> Fetch(string u)
        {
            try
            {
                HttpResponseMessage r = await _http.GetAsync(u);
                if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                return await r.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e) { _error = e.Message; return new byte[0]; }
        }

        public bool isDone { get { return _task.IsCompleted; } }
        public string error { get { return isDone ? _error : null; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(_task.Result).TrimStart('\uFEFF') : ""; } }

        // A new texture on each call, as in Unity.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (isDone) t.LoadImage(_task.Result);
                return t;
            }
        }
    }

    // Flat screen: world units are pixels, world (0,0) is the screen centre.
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// p.z and the camera's transform are ignored; Unity uses both.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = ScreenToWorldPoint(p) }; }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Vector2 textureCoord;
    }

    public static class Physics
    {
        // Active colliders whose screen rect holds the point; later drawn = nearer.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            Vector2 p = new Vector2(ray.origin.x + Screen.width / 2f, ray.origin.y + Screen.height / 2f);
            var hits = new List<RaycastHit>();
            var order = new List<int>();
            int n = 0;
            foreach (GameObject root in Engine.RootObjects) Walk(root, p, hits, order, ref n);
            RaycastHit[] r = hits.ToArray();
            // distance is walk order, not length: five objects walked with hits at the first and
            // fourth give 4 and 1; Unity measures along the ray.
            for (int i = 0; i < r.Length; i++) r[i].distance = n - order[i];
            return r;
        }

        static void Walk(GameObject go, Vector2 p, List<RaycastHit> hits, List<int> order, ref int n)
        {
            if (!go.activeInHierarchy) return;
            n++;
            Collider c = go.GetComponent<Collider>();
            Rect rect = go._transform.ScreenRect;
            if (c != null && c.enabled && rect.Contains(p))
            {
                // textureCoord is the fraction of the rect; Unity gives Vector2.zero for any
                // collider that is not a MeshCollider.
                hits.Add(new RaycastHit { collider = c, textureCoord = new Vector2((p.x - rect.x) / rect.width, (p.y - rect.y) / rect.height) });
                order.Add(n);
            }
            foreach (Transform t in go._transform._children.ToArray()) Walk(t._go, p, hits, order, ref n);
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return rect.ScreenRect.Contains(screenPoint);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] float _startDelayMultiplier;
        public MainModule main { get { return new MainModule(this); } }
        /// <summary>
        /// Does nothing; in Unity it starts the system emitting.
        /// </summary>
        public void Play() { }

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float startDelayMultiplier { get { return _ps._startDelayMultiplier; } set { _ps._startDelayMultiplier = value; } }
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; Unity's clip also reports its samples, channels and frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name }; }
    }

    // No sound device: it keeps what it was told to play.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> OneShotClips = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { OneShotClips.Add(clip); }
    }
}
