/*
 * Adds up the pointer movement over a drag. When the drag ends, it throws through Game in that
 * direction, with screen y mapped to z and the length ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 滑动区域：滑动结束时按滑动方向投出飞镖
/// </summary>
public class ScrollCircle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector2 _drag;

    public void OnBeginDrag(PointerEventData eventData)
    {
        _drag = new Vector2(0, 0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        _drag.x += eventData.delta.x;
        _drag.y += eventData.delta.y;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A drag with no net movement normalises to a zero vector.
        Manager.Get<Game>().Throw(new Vector3(_drag.x, 0, _drag.y).normalized);
    }
}
