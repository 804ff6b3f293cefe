// Stand-in for UnityEngine (the Unity host): rendering, audio, physics and animation parts. Nothing is drawn,
// heard or simulated: each keeps the state the scripts set and read (an orthographic camera does its screen maths).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class GUILayer : Behaviour { }

    // an orthographic camera: the screen centre looks at the camera's position
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // the first enabled camera tagged "MainCamera"
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float u = UnitsPerPixel;
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * u, (position.y - Screen.height / 2f) * u, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float u = UnitsPerPixel;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / u + Screen.width / 2f, local.y / u + Screen.height / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { m_tap = (object)Input.s_tapObject != null && this == main && position == Input.mousePosition };
        }
    }

    // Play records the clip; a clip that is not looping plays for its length
    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float minDistance { get; set; } = 1f;
        public bool isPlaying
        {
            get { return m_playing && clip != null && (loop || Time.time - m_startTime < clip.m_length); }
        }
        public void Play() { m_playing = true; m_startTime = Time.time; }
        public void Pause() { m_playing = false; }
        public void Stop() { m_playing = false; }
    }

    // Play records the state; every state counts as one second long
    public class Animator : Behaviour
    {
        internal string m_state;
        float m_startTime, m_startNormalized;

        public float speed { get; set; } = 1f;
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
            m_startTime = Time.time;
            m_startNormalized = normalizedTime;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = m_startNormalized + (Time.time - m_startTime) * speed };
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // there is no physics world: only a ray from the console's tap hits, the object tapped at the point tapped
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!ray.m_tap) return false;
            hitInfo = new RaycastHit { collider = Input.s_tapObject.GetComponent<Collider>(), point = Input.s_tapPoint };
            return true;
        }
    }

    // nothing is drawn; the last sphere asked for is kept
    public static class Gizmos
    {
        internal static Vector3 s_center;
        internal static float s_radius;
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { s_center = center; s_radius = radius; }
    }
}
