// Stand-in for Unity's renderers, Animator and ParticleSystem: components that keep their values; nothing is drawn and no clip runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    // Keeps the parameters and the current state; Play, triggers and Rebind change them. With no
    // clips, a caller that waits for an animation event calls that method itself.
    public class Animator : Behaviour
    {
        [System.NonSerialized] string current;
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();

        public string CurrentState => current ?? "";

        public void Play(string stateName) { current = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Rebind() { current = null; parameters.Clear(); triggers.Clear(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = CurrentState };
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool emitting = true;
        // A handle onto the system, as in Unity: setting enabled on a copy changes the system.
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }
}
