// Stands in for Unity's engine: built-in components (camera, canvas, physics, renderers, particles, audio) keeping state only;
// the mixer logs each level it is set to, as no sound device is here.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Player.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Aspect => (float)Screen.width / Screen.height;
        float Tan => (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float d = l.z * Tan;
            return new Vector3((l.x / (d * Aspect) + 1) / 2 * Screen.width, (l.y / d + 1) / 2 * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float d = position.z * Tan;
            var l = new Vector3((position.x / Screen.width * 2 - 1) * d * Aspect, (position.y / Screen.height * 2 - 1) * d, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 angularVelocity;
    }

    public struct JointLimits
    {
        public float min, max;
    }

    public sealed class HingeJoint : Component
    {
        public JointLimits limits;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class BoxCollider : Collider { }
    public sealed class SphereCollider : Collider { }
    public class Collision { }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public float time { get; set; }
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// No particles are made here, whereas Unity emits the given count at once.
        /// </summary>
        public void Emit(int count) { }
    }

    public sealed class Animator : Behaviour
    {
        internal string state;
        public void Play(string stateName) => state = stateName;
    }

    public class Renderer : Behaviour
    {
        Material shared;
        [NonSerialized] bool owned;

        public Material material
        {
            get
            {
                if (!owned && shared != null)
                {
                    shared = Instantiate(shared);
                    shared.name = shared.name.Replace("(Clone)", " (Instance)");
                    owned = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                owned = false;
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        bool playing;

        /// <summary>
        /// This stays true until Stop, even with no clip, whereas Unity's AudioSource reports false
        /// when the clip ends.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Debug.Log("AudioMixer.SetFloat: " + name + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Any name is accepted and true returned here, whereas Unity returns false for a
            // parameter the mixer does not expose.
            return true;
        }

        /// <summary>
        /// A name gives false until SetFloat has stored it, whereas Unity returns the current value
        /// of any exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
