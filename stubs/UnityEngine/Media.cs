// Stand-in for the Unity engine's sound, sprite and particle types: blank placeholders with a
// name, and players that remember what they play.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        private float level = 1f;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>The stand-in's own: the clip of the last PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        /// <summary>Clamped to 0..1.</summary>
        public float volume
        {
            get { return level; }
            set { level = System.Math.Clamp(value, 0f, 1f); }
        }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
    }

    public class ParticleSystem : Component
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
