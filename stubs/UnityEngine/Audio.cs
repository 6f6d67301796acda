// Stand-in for the Unity engine, which is not rebuilt here: there is no sound, so a source
// keeps what is set and prints a line naming the clip it plays.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A blank clip: only its name is kept.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + " plays " + (clip ? clip.name : "no clip") + (loop ? ", looping" : ""));
        }

        public void PlayOneShot(AudioClip once) { Debug.Log(name + " plays " + (once ? once.name : "no clip") + " once"); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.SceneManagement
{
    // The start builds the one scene in code; nothing here is called.
    public static class SceneManager { }
}
