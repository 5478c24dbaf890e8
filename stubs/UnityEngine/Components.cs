// Stand-in for Unity's built-in components: the orthographic Camera on a fixed screen, sprites and
// their renderers, 2D colliders and raycasts, the wheel joint, the Animator and audio.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float Width = 1280, Height = 720;
        public float orthographicSize = 5;

        public static Camera main => (Camera)Player.Find(typeof(Camera));

        Vector3 View => new Vector3(orthographicSize * 2 * Width / Height, orthographicSize * 2, 1);

        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + new Vector3((v.x - 0.5f) * View.x, (v.y - 0.5f) * View.y, v.z);

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(d.x / View.x + 0.5f, d.y / View.y + 0.5f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Width, s.y / Height, s.z));

        internal Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * Width, v.y * Height, v.z);
        }

        internal bool Sees(Bounds b)
        {
            Vector3 min = ViewportToWorldPoint(Vector3.zero), max = ViewportToWorldPoint(Vector3.one);
            return b.max.x > min.x && b.min.x < max.x && b.max.y > min.y && b.min.y < max.y;
        }
    }

    // A blank sprite of one unit, 100 pixels a side.
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
        public Rect rect => new Rect(100, 100);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class Renderer : Component
    {
        internal bool seen;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector3 size = sprite ? sprite.bounds.size : Vector3.zero, scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, 0));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Size => Vector2.zero;
        Vector2 Min => (Vector2)transform.position - Size / 2;
        Vector2 Max => (Vector2)transform.position + Size / 2;

        internal bool Contains(Vector2 p) => p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;
        internal bool Overlaps(Collider2D o) => Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The enabled colliders of active objects under the point, in the order they were made.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Player.Colliders().Where(c => c.Contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    // Its motor, while used, rolls the body that holds it along x (see Player.Physics).
    public class WheelJoint2D : Behaviour
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> parameters = new Dictionary<string, int>();
        // Set by the host: the animation's event, sent to the object's scripts each time its
        // animation, eventTime long, has played through while the object is active.
        public float eventTime;
        public string eventName;
        internal float played;

        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.GetValueOrDefault(name);

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, int>(parameters);
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound " + (clip ? clip.name : ""));
        }

        public void Stop() => isPlaying = false;
    }
}
