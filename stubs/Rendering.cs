// Stand-in for the game engine's animation, cameras, meshes, renderers and resources (namespace
// UnityEngine). There is no renderer: renderers only hold their flags, and the camera maps points
// as an orthographic camera looking along +z.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A trigger makes its name the current state. A state given a clip (a length and named events)
    /// sends its events to the object as animation events and plays to its end, when it goes on to
    /// the last trigger set meanwhile or else back to the entry state; a state with no clip stays.
    /// </summary>
    public class Animator : Behaviour
    {
        class Clip
        {
            public float length;
            public (float time, string message)[] events;
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public string entryState = "idle";
        string state, pending;
        float stateTime;
        int nextEvent;

        public void AddClip(string stateName, float length, params (float time, string message)[] events)
        {
            clips[stateName] = new Clip { length = length, events = events };
        }

        public void SetTrigger(string name)
        {
            if (state != null && state != entryState && clips.ContainsKey(state)) pending = name;
            else Play(name);
        }

        void Play(string name)
        {
            state = name;
            stateTime = 0;
            nextEvent = 0;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state ?? entryState);
        }

        internal void Tick(float deltaTime)
        {
            string current = state ?? entryState;
            if (!clips.TryGetValue(current, out Clip clip)) return;
            stateTime += deltaTime;
            while (nextEvent < clip.events.Length && clip.events[nextEvent].time <= stateTime)
            {
                Host.SendMessage(gameObject, clip.events[nextEvent++].message);
                if ((state ?? entryState) != current) return;
            }
            if (stateTime < clip.length) return;
            Play(pending ?? entryState);
            pending = null;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public float pixelWidth = 1280, pixelHeight = 720;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera && camera.enabled && go.activeInHierarchy && go.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 point)
        {
            Vector3 d = point - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 point)
        {
            return transform.position + new Vector3((point.x - 0.5f) * 2 * orthographicSize * aspect, (point.y - 0.5f) * 2 * orthographicSize, point.z);
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            return new Ray(ViewportToWorldPoint(new Vector3(screenPoint.x / pixelWidth, screenPoint.y / pixelHeight, 0)), Vector3.forward);
        }
    }

    public class Mesh
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>Prefabs registered under their resource path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Add(string path, Object asset) { loaded[path] = asset; }

        /// <summary>The asset registered under the path, or null, as the engine answers for a missing one.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return loaded.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Merges meshes for the renderer; there is no renderer here, so it does nothing.</summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }
}
