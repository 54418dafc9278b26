// Stand-in for the Unity engine's 2D physics (not Box2D): axis-aligned boxes, gravity, blocking
// colliders, triggers and rays.
namespace UnityEngine {
    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Vector2 Min => (Vector2)transform.position + offset - size * 0.5f;
        internal Vector2 Max => (Vector2)transform.position + offset + size * 0.5f;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        private const float Gravity = 9.81f, Skin = 1e-4f;
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        private static BoxCollider2D[] Colliders() {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
        }

        private static bool Overlap(Vector2 aMin, Vector2 aMax, BoxCollider2D b) {
            return aMin.x < b.Max.x - Skin && aMax.x > b.Min.x + Skin && aMin.y < b.Max.y - Skin && aMax.y > b.Min.y + Skin;
        }

        /// <summary>Moves each body one axis at a time; a body stops at the solid colliders of objects without a body.</summary>
        internal static void Step() {
            BoxCollider2D[] all = Colliders();
            BoxCollider2D[] walls = all.Where(c => !c.isTrigger && c.rigidbody2D == null).ToArray();
            foreach (BoxCollider2D body in all.Where(c => c.rigidbody2D != null)) {
                Rigidbody2D rb = body.rigidbody2D;
                rb.velocity.y -= Gravity * Time.deltaTime;
                for (int axis = 0; axis < 2; axis++) {
                    float move = (axis == 0 ? rb.velocity.x : rb.velocity.y) * Time.deltaTime;
                    Vector2 step = axis == 0 ? new Vector2(move, 0) : new Vector2(0, move);
                    foreach (BoxCollider2D wall in walls) {
                        Vector2 min = body.Min, max = body.Max;
                        if (!Overlap(min + step, max + step, wall) || Overlap(min, max, wall)) {
                            continue;
                        }
                        // Up to the wall's face, and no further on this axis.
                        move = axis == 0 ? (move > 0 ? wall.Min.x - max.x : wall.Max.x - min.x) : (move > 0 ? wall.Min.y - max.y : wall.Max.y - min.y);
                        step = axis == 0 ? new Vector2(move, 0) : new Vector2(0, move);
                        if (axis == 0) {
                            rb.velocity.x = 0;
                        }
                        else {
                            rb.velocity.y = 0;
                        }
                    }
                    body.transform.position += (Vector3)step;
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D trigger in all.Where(c => c.isTrigger)) {
                foreach (BoxCollider2D body in all.Where(c => c.rigidbody2D != null && !c.isTrigger && Overlap(c.Min, c.Max, trigger))) {
                    now.Add((trigger, body));
                    SendTrigger(trigger, touching.Contains((trigger, body)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", body);
                }
            }
            foreach (var (trigger, body) in touching.Where(pair => !now.Contains(pair))) {
                SendTrigger(trigger, "OnTriggerExit2D", body);
            }
            touching = now;
        }

        private static void SendTrigger(BoxCollider2D trigger, string message, Collider2D other) {
            foreach (MonoBehaviour b in Engine.Behaviours(trigger.gameObject)) {
                b.Send(message, other);
            }
        }

        /// <summary>The nearest solid collider that the ray meets within the distance, skipping any that holds the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = distance;
            foreach (BoxCollider2D c in Colliders().Where(c => !c.isTrigger)) {
                Vector2 min = c.Min, max = c.Max;
                if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y) {
                    continue;
                }
                float enter = 0, exit = nearest;
                for (int axis = 0; axis < 2; axis++) {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (d == 0) {
                        exit = o < lo || o > hi ? -1 : exit;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit) {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
