// Stand-in for Unity's UnityEngine.EventSystems.AxisEventData (the engine can't be had here).
namespace UnityEngine.EventSystems
{
    public class AxisEventData : BaseEventData
    {
    }
}
