// Stand-in for Unity's maths types (namespace UnityEngine), which are not here: only the members that
// src/, stubs/ and example/ call, with the real maths (System.Numerics does the rotations).
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, whereas Unity's indexer throws
        /// IndexOutOfRangeException for indices outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        internal N.Vector3 N => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.N, r.q));

        // The rotation that turns +z to forward, with y kept up; a zero vector gives identity.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized.N;
            if (f == N.Vector3.Zero) return identity;
            var right = N.Vector3.Cross(N.Vector3.UnitY, f);
            right = right.Length() < 1e-5f ? N.Vector3.UnitX : N.Vector3.Normalize(right);
            var up = N.Vector3.Cross(f, right);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
                right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public override string ToString() => $"({q.X:F2}, {q.Y:F2}, {q.Z:F2}, {q.W:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The max is excluded.
        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(random.NextSingle() * 2 - 1, random.NextSingle() * 2 - 1, random.NextSingle() * 2 - 1);
                while (v.magnitude > 1);
                return v;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // Scenes by build index, as the example registers them in Engine.Scenes.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

        // Swaps the scene at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation { scene = sceneBuildIndex };
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    // The ground is flat at y = 0.
    public static class NavMesh
    {
        /// <summary>
        /// This stub always returns true and drops the point straight to y = 0, ignoring
        /// maxDistance and areaMask; Unity returns false when no NavMesh point lies within
        /// maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return true;
        }
    }

    // Drives straight to its destination at its speed; hasPath turns false on arrival.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool hasPath { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        /// <summary>
        /// Unity's agent applies acceleration, stopping distance and obstacle avoidance; this stub
        /// steps speed × deltaTime straight toward the destination and snaps onto it once the gap
        /// is no more than one step.
        /// </summary>
        void Update()
        {
            if (!hasPath) return;
            var step = speed * Time.deltaTime;
            var gap = destination - transform.position;
            hasPath = gap.magnitude > step;
            transform.position = hasPath ? transform.position + gap.normalized * step : destination;
        }
    }
}
