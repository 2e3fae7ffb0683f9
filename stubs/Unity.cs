// stand-in for the Unity engine, Unity UI and TextMeshPro: not Unity, only the members that src/Scripts and
// example/ call, and Engine, which plainly does the engine's part: the scene, its frames and their ends
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T FindFirstObjectByType<T>() where T : Object
        {
            foreach (GameObject sceneObject in Engine.objects)
            {
                T found = sceneObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // a new scene object with copies of the original's components
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject();
            foreach (Component component in original.components)
            {
                // Components are shallow copies here, so reference fields such as UI texts and
                // lists stay shared with the original; Unity instead copies the serialized data
                // and points references inside the copied hierarchy at the copy.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            Engine.objects.Add(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Unity destroys at the end of the current frame and also removes a component passed
            // alone; this stub drops a GameObject from the scene at once and ignores a component.
            Engine.objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Animator : Component
    {
        // scene data: the method that the event of each trigger's clip calls
        public Dictionary<string, string> clipEvents = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            // In Unity a trigger only sets an animator parameter; here it queues the clip's event,
            // which Engine runs at the end of the frame.
            Engine.triggers.Add((this, name));
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            // Unity returns the first enabled camera tagged MainCamera; this stub returns any
            // camera.
            get { return FindFirstObjectByType<Camera>(); }
        }
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)System.Math.Round(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return System.Math.Clamp(value, min, max);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    // the host's part, which the start drives: scenes built by the start's builders, frames, quitting
    public static class Engine
    {
        public static List<System.Func<GameObject[]>> scenes;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<(Animator, string)> triggers = new List<(Animator, string)>();
        public static int activeScene, nextScene = -1;
        public static bool quit;

        public static void Load(int buildIndex)
        {
            objects = new List<GameObject>(scenes[buildIndex]());
            triggers.Clear();
            activeScene = buildIndex;
            nextScene = -1;
            Run(false);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Run(true);
            // the end of the frame: clips end and call their events, then a scene load takes effect
            List<(Animator, string)> ended = triggers;
            triggers = new List<(Animator, string)>();
            foreach ((Animator animator, string trigger) in ended)
            {
                if (animator.clipEvents.TryGetValue(trigger, out string method))
                {
                    foreach (Component component in animator.gameObject.components.ToArray())
                    {
                        Call(component, method);
                    }
                }
            }
            if (nextScene != -1)
            {
                Load(nextScene);
            }
        }

        // start each component once before its first update, objects made meanwhile included
        private static void Run(bool update)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (Component component in objects[i].components)
                {
                    if (!component.started)
                    {
                        component.started = true;
                        Call(component, "Start");
                    }
                    if (update)
                    {
                        Call(component, "Update");
                    }
                }
            }
        }

        private static void Call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }

        // takes effect at the end of the frame
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.nextScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Toggle
    {
        public bool isOn;
    }
}

namespace TMPro
{
    public class TMP_InputField
    {
        public string text = "";
    }

    public class TextMeshProUGUI
    {
        public string text;
    }
}
