// Stand-in for the Unity engine's built-in components and assets (colliders and raycasts,
// Rigidbody, NavMeshAgent, ParticleSystem, LineRenderer, AudioSource, Camera, textures): they
// keep their state so that it can be read; no rendering, sound or physics beyond boxes.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }

        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }

        /// <summary>
        /// Slab test: the distance along the ray at which it enters the box.
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = 0;
            float far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box the ray enters within the distance; a box that holds the origin is
        /// skipped.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Engine.Raycast(ray, out hitInfo, distance);
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Axis-aligned around the object's position; rotation and scale are not applied.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    /// <summary>
    /// Moves its object straight towards the destination along the ground at speed units a
    /// second; the engine moves it each frame. Once stopped it stands until resumed.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3 destination;
        internal bool hasPath;
        internal bool stopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class LineRenderer : Component
    {
        private readonly Vector3[] positions = new Vector3[2];

        public float startWidth { get; private set; }
        public float endWidth { get; private set; }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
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
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Half the height of the ground the camera sees, in world units.
        /// </summary>
        public float orthographicSize = 20;

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A top-down view: world x and z around the camera map to viewport x and y, 0.5 at the
        /// camera; z is the distance from the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + (position.x - c.x) / (2 * orthographicSize * aspect), 0.5f + (position.z - c.z) / (2 * orthographicSize), Vector3.Distance(position, c));
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }
}
