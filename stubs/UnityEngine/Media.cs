// A stand-in for the Unity engine: renderers, animators, sounds, lights and UI text. Nothing is
// drawn or heard; each keeps the values that the scripts set, so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);

        public override string ToString() => color.ToString();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public string sortingLayerName = "Default";
    }

    /// <summary>Keeps each parameter set on it (a trigger as true) in parameters.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;

        public void SetInteger(string name, int value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
