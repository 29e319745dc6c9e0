using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen joystick. While pressed its input is the pointer's offset from the centre in radii,
/// at most 1 long; released it is zero.
/// </summary>
public class MobileController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float radius;
    private Vector2 input;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        input = Vector2.ClampMagnitude((eventData.position - (Vector2)transform.position) / radius, 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
    }

    public float Horizontal()
    {
        return input.x;
    }

    public float Vertical()
    {
        return input.y;
    }
}
