// Stand-in for the Unity engine (not Unity itself): a plain tree of GameObjects and components,
// placeholder asset bundles and silent audio, with the members the plug-ins and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = (T)original.Copy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // As in Unity, the new component's Awake runs at once.
        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type, true));
            component.Call("Awake");
            return component;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Calls the named method on every component of this object that has one.
        public void SendMessage(string methodName) => components.ToList().ForEach(c => c.Call(methodName));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// includeInactive is ignored here, since nothing can be inactive; Unity leaves inactive
        /// objects out unless it is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public Component[] GetComponentsInParent(Type type) =>
            components.Where(type.IsInstanceOfType).Concat(transform.parent?.gameObject.GetComponentsInParent(type) ?? new Component[0]).ToArray();

        // A copy takes the components (field by field) and the children, as Unity's Instantiate does.
        internal override Object Copy()
        {
            var copy = new GameObject(name) { layer = layer };
            // Copied components keep every reference field as it was, so one pointing into the
            // original hierarchy still points there, and no Awake runs on them; Unity's
            // Instantiate points such references at the clones and wakes the copies.
            foreach (var component in components.Skip(1)) copy.Attach((Component)component.Copy());
            foreach (Transform child in transform) ((GameObject)child.gameObject.Copy()).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal object Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        // No world space is kept, so worldPositionStays changes nothing here.
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Transform Find(string path) => path.Split('/').Aggregate(this, (found, name) => found?.children.Find(c => c.name == name));

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        // The stand-in has no frames, so the coroutine runs to its end at once.
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Call(methodName);
            while (routine.MoveNext()) { }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone;
    }

    public class AudioClip : Object { }

    public enum AudioType { WAV }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }
        // Not Unity's: what PlayOneShot was given last, for the start to print.
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only these two layer names exist here, at 0 and 1, and any other name gives -1; Unity
        /// takes its layer names from the project's settings.
        /// </summary>
        private static readonly string[] layers = { "Default", "Enemies" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    // Reads a placeholder bundle: a text file naming its assets, each prefab followed by its
    // children indented two spaces a level, with the components each child has.
    public class AssetBundle : Object
    {
        private string[] lines;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { lines = File.ReadAllLines(path) } : null;

        public T LoadAsset<T>(string name) where T : Object
        {
            int i = Array.IndexOf(lines, name);
            if (i < 0) return null;
            // Any asset whose name does not end in .prefab comes back as an empty AudioClip
            // whatever T is, so asking for another type gives null.
            Object asset = new AudioClip();
            if (name.EndsWith(".prefab"))
            {
                var parents = new List<Transform> { new GameObject().transform };
                asset = parents[0].gameObject;
                for (i++; i < lines.Length && lines[i].StartsWith(' '); i++)
                {
                    int depth = (lines[i].Length - lines[i].TrimStart().Length) / 2;
                    var words = lines[i].Trim().Split(' ');
                    var child = new GameObject(words[0]);
                    foreach (var type in words.Skip(1)) child.AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + type));
                    child.transform.SetParent(parents[depth - 1]);
                    parents.RemoveRange(depth, parents.Count - depth);
                    parents.Add(child.transform);
                }
            }
            asset.name = Path.GetFileNameWithoutExtension(name);
            return asset as T;
        }
    }
}
