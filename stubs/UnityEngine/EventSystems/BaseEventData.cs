// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (the engine can't be had here).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
