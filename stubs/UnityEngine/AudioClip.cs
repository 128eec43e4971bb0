// Stand-in for Unity's UnityEngine.AudioClip (the engine can't be had here): a named, silent clip.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
