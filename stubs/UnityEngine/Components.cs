// Stand-in for the Unity engine's animation, audio, rendering and UI components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Floats, bools and triggers, by name.
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        // The states the host last played; it has no state machine of its own.
        public AnimatorStateInfo CurrentState, NextState;

        public void SetFloat(string name, float value) => Parameters[name] = value;
        public void SetBool(string name, bool value) => Parameters[name] = value;
        public void SetTrigger(string name) => Parameters[name] = true;
        public float GetFloat(string name) => Parameters.TryGetValue(name, out var value) ? (float)value : 0;
        public bool GetBool(string name) => Parameters.TryGetValue(name, out var value) && (bool)value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => CurrentState;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => NextState;
    }

    public struct AnimatorStateInfo
    {
        private readonly string name, tag;

        public AnimatorStateInfo(string name, string tag = null)
        {
            this.name = name;
            this.tag = tag;
        }

        public bool IsName(string value) => name == value;
        public bool IsTag(string value) => tag == value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // What sounds now: the clip and the one-shots layered over it.
        public readonly List<AudioClip> Playing = new List<AudioClip>();
        private AudioClip playingClip;
        public bool isPlaying => Playing.Count > 0;

        public void Play()
        {
            Playing.Remove(playingClip);
            playingClip = clip;
            Playing.Add(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Playing.Add(oneShot);
        }

        public void Stop()
        {
            Playing.Clear();
        }
    }

    public class Material : Object
    {
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.Active<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public enum TextAnchor
    {
        LowerCenter
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : System.Attribute
    {
    }

    public class HideInInspector : System.Attribute
    {
    }
}
