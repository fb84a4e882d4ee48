// Stand-in for UnityEngine's built-in components (Unity is not available here): plain state that scripts set and read; nothing is drawn, animated or heard; an animator trigger sends the animation events that its controller file lists.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        // The controller's animation events, "trigger method delay" lines: the object hears the method after the delay.
        public void SetTrigger(string name)
        {
            foreach (string[] e in (runtimeAnimatorController?.events ?? new string[0]).Select(l => l.Split(' ')).Where(e => e[0] == name))
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) b.Invoke(e[1], float.Parse(e[2], System.Globalization.CultureInfo.InvariantCulture));
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Plays no sound: isPlaying turns true only with a clip on an active, enabled source and
        /// stays true until Stop, whereas in Unity it turns false when a clip that does not loop
        /// comes to its end.
        /// </summary>
        public void Play() { isPlaying = clip != null && isActiveAndEnabled; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        Material sharedMaterial;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>
        /// The first read makes a new, empty Material named after the object and keeps returning
        /// it; Unity instead gives a copy of the renderer's shared material.
        /// </summary>
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material { name = name + " (Instance)" }); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Every scene holds a camera tagged MainCamera; a scene made here gets one when first asked.
        public static Camera main
        {
            get
            {
                Camera camera = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
                if (camera != null) return camera;
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                go.transform.position = new Vector3(0, 0, -10);
                return go.AddComponent<Camera>();
            }
        }

        // Orthographic projection of the screen onto the world around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                at.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, at.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward); }
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out local);
            Rect r = rect.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            Vector3 scale = rect.localScale;
            // Only the rect's position and localScale are used, with no rotation, pivot or parent
            // scale, and the result is always true; Unity maps the point through the whole
            // transform and gives false when it misses the rect's plane.
            localPoint = new Vector2((world.x - rect.position.x) / scale.x, (world.y - rect.position.y) / scale.y);
            return true;
        }
    }

    public class CanvasRenderer : Component { }

    public class RectOffset
    {
        public int left { get; set; }
        public int top { get; set; }
    }

    public enum TextAnchor { MiddleLeft }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D { }

    // A box of the object's scale around its position.
    public class Collider : Component
    {
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                float near = float.MinValue, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) near = float.MaxValue; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Mathf.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far && far >= 0 && System.Math.Max(near, 0) < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = System.Math.Max(near, 0) };
            }
            return hitInfo.collider != null;
        }
    }

    public enum SendMessageOptions { DontRequireReceiver }

    public class Event { }
}
