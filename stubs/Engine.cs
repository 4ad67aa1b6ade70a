// Stand-in for Unity's engine, not Unity itself: the scene's objects and their components, and the
// frames that the host plays one at a time, in Unity's order. Only what the game, its host and its
// tests call is here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The running scene, for the host: Load builds a level, Frame plays one frame of it.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Action<int> sceneBuilder;
        public static int frame;
        public static int pendingLevel = -1;
        public static bool quit;
        internal static List<(Object target, float at)> destroys = new List<(Object, float)>();

        public static float time => frame * Time.deltaTime;

        public static void Load(int level)
        {
            objects.Clear();
            destroys.Clear();
            pendingLevel = -1;
            GUI.focus = null;
            GUI.drawn.Clear();
            Application.loadedLevel = level;
            sceneBuilder(level);
        }

        public static void Frame()
        {
            foreach (var behaviour in Behaviours(false))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Each("FixedUpdate");
            foreach (var body in objects.ToList().Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
                body.Step();
            Each("Update");
            foreach (var behaviour in Behaviours(true))
                foreach (var repeat in behaviour.repeating.Where(r => r.next <= time))
                {
                    repeat.next += repeat.rate;
                    Call(behaviour, repeat.method);
                }
            GUI.drawn.Clear();
            Each("OnGUI");
            GUI.clicked = null;
            frame++;
            foreach (var due in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove(due);
                if (due.target is Component component)
                    component.gameObject.components.Remove(component);
                else
                    objects.Remove((GameObject)due.target);
            }
            if (pendingLevel >= 0)
                Load(pendingLevel);
        }

        // The physics' report of a contact: both objects get OnCollisionEnter.
        public static void Touch(GameObject first, GameObject second)
        {
            Collide(first, second);
            Collide(second, first);
        }

        static void Collide(GameObject gameObject, GameObject other)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
        }

        static List<MonoBehaviour> Behaviours(bool started) =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToList();

        static void Each(string method)
        {
            foreach (var behaviour in Behaviours(true))
                Call(behaviour, method);
        }

        // Unity calls these methods by name.
        static void Call(MonoBehaviour behaviour, string method, params object[] arguments) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(behaviour, arguments);
    }

    public class Object
    {
        public string name;

        // Copies the original's whole GameObject into the scene and returns the copy's counterpart of original.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Copies only the source's own components, shallowly: children of its Transform are
            // not copied, and fields that point at the source's components still point there,
            // unlike Unity, which copies the whole hierarchy and redirects such references to the
            // copy.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.components.Clear();
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                    behaviour.repeating = new List<Repeat>();
                }
                copy.components.Add(clone);
            }
            copy.transform.parent = null;
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            Engine.objects.Add(copy);
            if (original is GameObject)
                return (T)(Object)copy;
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // A destroyed object stays usable and never compares equal to null, unlike Unity; a
            // destroyed GameObject only leaves Engine.objects.
            Engine.destroys.Add((obj, Engine.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<Repeat> repeating = new List<Repeat>();

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeating.Add(new Repeat { method = methodName, next = Engine.time + time, rate = repeatRate });
        }
    }

    internal class Repeat
    {
        public string method;
        public float next, rate;
    }

    // A child's world position and rotation follow its parent.
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    // No collision detection: contacts are reported by the host.
    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.deltaTime / mass);
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(transform.rotation * force);
        }

        internal void Step()
        {
            if (useGravity)
                velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            velocity = velocity * (1 - drag * Time.deltaTime);
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    // Blank placeholders for the art: plain named objects.
    public class Material : Object
    {
    }

    public class GUISkin : Object
    {
    }

    // Maps the world onto an 800x600 screen, the camera at its centre, 30 pixels a unit.
    public class Camera : Component
    {
        /// <summary>
        /// Takes the first object holding a Camera, whatever its tag, unlike Unity, which looks for
        /// the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var relative = position - transform.position;
            return new Vector3(400 + relative.x * 30, 300 + relative.y * 30, relative.z);
        }
    }
}
