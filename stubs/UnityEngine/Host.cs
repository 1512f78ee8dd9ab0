// Not Unity's: the host's side of this stand-in, the part that the Unity editor or player does in Unity.
// RunFrame runs one frame of the scene; ClearScene empties it before another scene is built.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public static void ClearScene()
        {
            GameObject.scene.Clear();
            GameObject.destroyed.Clear();
        }

        // The keys given are pressed, and held, in this frame only.
        public static void RunFrame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Input.keys = new HashSet<KeyCode>(keys);
            List<Component> components = GameObject.scene.SelectMany(o => o.components).ToList();
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    GameObject.Call(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                if (Runs(behaviour))
                {
                    GameObject.Call(behaviour, "Update", null);
                }
            }
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>())
            {
                if (body.gameObject.activeInHierarchy)
                {
                    body.Fall(deltaTime);
                }
            }
            foreach (GameObject destroyed in GameObject.destroyed)
            {
                destroyed.transform.parent = null;
                GameObject.scene.Remove(destroyed);
            }
            GameObject.destroyed.Clear();
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }
    }
}
