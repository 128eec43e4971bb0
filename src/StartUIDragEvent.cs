/*
 * Silences every pointer, drag, selection and navigation callback of Unity's EventTrigger. Each
 * override has an empty body and doesn't call the base method, so entries assigned to this trigger
 * in the Inspector are never invoked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Because it implements every handler, events sent to its object stop here instead of bubbling up
/// to a parent's handlers.
/// </summary>
public class StartUIDragEvent : EventTrigger
{
    public override void OnBeginDrag(PointerEventData data)
    {
    }

    public override void OnCancel(BaseEventData data)
    {
    }

    public override void OnDeselect(BaseEventData data)
    {
    }

    public override void OnDrag(PointerEventData data)
    {
    }

    public override void OnDrop(PointerEventData data)
    {
    }

    public override void OnEndDrag(PointerEventData data)
    {
    }

    public override void OnInitializePotentialDrag(PointerEventData data)
    {
    }

    public override void OnMove(AxisEventData data)
    {
    }

    public override void OnPointerClick(PointerEventData data)
    {
    }

    public override void OnPointerDown(PointerEventData data)
    {
    }

    public override void OnPointerEnter(PointerEventData data)
    {
    }

    public override void OnPointerExit(PointerEventData data)
    {
    }

    public override void OnPointerUp(PointerEventData data)
    {
    }

    public override void OnScroll(PointerEventData data)
    {
    }

    public override void OnSelect(BaseEventData data)
    {
    }

    public override void OnSubmit(BaseEventData data)
    {
    }

    public override void OnUpdateSelected(BaseEventData data)
    {
    }
}
