// Stand-in for Unity's UnityEngine.Events.UnityAction (the engine can't be had here).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
