// Stand-in for Unity's audio types, written for this project (not the maker's code); it plays nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;

        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }
}
