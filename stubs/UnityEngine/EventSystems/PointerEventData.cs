// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (the engine can't be had here).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
    }
}
