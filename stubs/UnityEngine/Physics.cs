// Stand-in for the Unity engine's physics: box colliders, ray and line casts, the rigidbody step
// and the character controller. Bodies stop on the top of a collider below them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // An axis-aligned box around the object's position.
    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no center or size, as those belong to BoxCollider; here every
        /// collider is such a box, placed by position alone, with the transform's rotation and
        /// scale ignored.
        /// </summary>
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position + center - size * 0.5f;
        internal Vector3 Max => transform.position + center + size * 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var ray = direction.normalized;
            var nearest = maxDistance;
            foreach (var collider in Colliders(null).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min = collider.Min, max = collider.Max;
                // Slab test; a ray that starts inside a box does not hit it.
                float near = 0, far = nearest;
                for (var i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(ray[i]) < 1e-6f)
                    {
                        near = origin[i] < min[i] || origin[i] > max[i] ? float.MaxValue : near;
                        continue;
                    }
                    var enter = (min[i] - origin[i]) / ray[i];
                    var exit = (max[i] - origin[i]) / ray[i];
                    near = System.Math.Max(near, System.Math.Min(enter, exit));
                    far = System.Math.Min(far, System.Math.Max(enter, exit));
                }
                if (near > 0 && near <= far)
                {
                    nearest = near;
                    hitInfo = new RaycastHit { point = origin + ray * near, collider = collider };
                }
            }
            return hitInfo.collider;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        internal static IEnumerable<Collider> Colliders(GameObject except)
        {
            return GameObject.Active<Collider>().Where(c => c.gameObject != except);
        }

        // Moves an object by motion and stops it on the top of a collider it comes down on.
        internal static bool MoveAndLand(Transform transform, Vector3 motion)
        {
            var from = transform.position;
            var to = from + motion;
            foreach (var collider in Colliders(transform.gameObject))
            {
                Vector3 min = collider.Min, max = collider.Max;
                if (to.x >= min.x && to.x <= max.x && to.z >= min.z && to.z <= max.z
                    && from.y >= max.y - 0.001f && to.y <= max.y + 0.001f)
                {
                    to.y = max.y;
                    transform.position = to;
                    return true;
                }
            }
            transform.position = to;
            return false;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        private Vector3 force;

        public void AddForce(Vector3 value)
        {
            force += value;
        }

        public void AddForceAtPosition(Vector3 value, Vector3 position)
        {
            // The position is ignored, so the push adds no spin, unlike Unity, which also applies
            // torque about the centre of mass.
            force += value;
        }

        // The host's physics step: gravity and forces (unit mass), then the position.
        internal void Step()
        {
            if (isKinematic)
            {
                return;
            }
            velocity += (Physics.gravity + force) * Time.fixedDeltaTime;
            force = Vector3.zero;
            if (Physics.MoveAndLand(transform, velocity * Time.fixedDeltaTime) && velocity.y < 0)
            {
                velocity.y = 0;
            }
        }
    }

    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }
        private float fallSpeed;

        public void Move(Vector3 motion)
        {
            // Only a landing on a collider's top stops the motion; sideways it passes through
            // colliders, unlike Unity's controller, which is blocked by them or slides along them.
            isGrounded = Physics.MoveAndLand(transform, motion);
        }

        // Moves at speed per second on the ground plane, with gravity.
        public bool SimpleMove(Vector3 speed)
        {
            fallSpeed = isGrounded ? 0 : fallSpeed + Physics.gravity.y * Time.deltaTime;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }
}
