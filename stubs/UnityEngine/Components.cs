// Stand-in for Unity's built-in components and scene management: SceneManager (scenes built by the host's
// builders), 2D colliders with trigger messages (Physics2D checks overlaps each frame), Camera, renderers,
// AudioSource (records what it played), Animator. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene activeScene;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return activeScene; }
        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single); }
    }
}

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size { get { return Vector2.zero; } }
        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = Center(), b = other.Center(), sa = Extent(), sb = other.Extent();
            // Every shape is tested as an axis-aligned box with rotation ignored. A circle counts
            // as its bounding square and an edge collider as a point, unlike Unity's exact shapes.
            return Math.Abs(a.x - b.x) <= sa.x + sb.x && Math.Abs(a.y - b.y) <= sa.y + sb.y;
        }
        Vector2 Center() { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
        Vector2 Extent() { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(Size.x * s.x) / 2, Math.Abs(Size.y * s.y) / 2); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }

    public class EdgeCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Sends OnTriggerEnter2D to both objects when two enabled colliders on active objects begin to overlap
        // and one of them is a trigger.
        internal static void Step()
        {
            var colliders = EngineLoop.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only where a Rigidbody2D is involved; here no
                    // Rigidbody2D is needed. No OnTriggerStay2D or OnTriggerExit2D is ever sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            touching = now;
        }

        static void Send(Collider2D to, Collider2D other)
        {
            if (to == null || other == null || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled) EngineLoop.Call(mb, "OnTriggerEnter2D", other);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        /// <summary>
        /// Returns the point unchanged, whereas Unity maps screen pixels through the camera's
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public bool enabled = true;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }
    public class MaterialPropertyBlock
    {
        public void SetColor(string name, Color value) { }
    }
    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastPlayed;
        public int playCount;
        /// <summary>
        /// isPlaying stays true until Stop, whereas Unity clears it when a clip that does not loop
        /// ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; Played(clip); }
        public void PlayOneShot(AudioClip c) { Played(c); }
        public void Stop() { isPlaying = false; }
        void Played(AudioClip c) { if (c == null) return; lastPlayed = c; playCount++; }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }
}
