// Stand-in for the Unity engine (not Unity): sprites, renderers, particle systems, the screen and
// an orthographic camera. Nothing is drawn; the state is kept for the host to show.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        internal override Component Clone()
        {
            LineRenderer clone = (LineRenderer)base.Clone();
            clone.positions = (Vector3[])positions.Clone();
            return clone;
        }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Plays on awake, as a new particle system does.
        /// </summary>
        public bool isPlaying { get; private set; } = true;
        public int particleCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Particles never die here, so particleCount only grows, unlike Unity.
        /// </summary>
        public void Emit(int count)
        {
            particleCount += count;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; in Unity these give the current window's size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Host.Running().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (position.y / Screen.height - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The camera's rotation is left out here, unlike Unity, which maps through the
            // camera's full transform.
            Vector3 local = position - transform.position;
            return new Vector3((local.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (local.y / (2f * orthographicSize) + 0.5f) * Screen.height, local.z);
        }

        /// <summary>
        /// Starts on the camera's plane and points along the camera's forward axis.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * new Vector3(0f, 0f, 1f));
        }
    }
}
