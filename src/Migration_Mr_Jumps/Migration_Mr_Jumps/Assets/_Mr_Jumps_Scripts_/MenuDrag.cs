/*
 * Turns UI drag events into a drag offset measured in screen fractions and locked to one axis. The
 * first OnDrag after a drag begins picks the axis from the larger accumulated movement and records
 * it as the origin. Later calls report the offset from that origin with the other axis zeroed.
 * MenuPageSwitch reads Drag and DragVector each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    enum DragMode { NONE,HOR,VER};
    public bool Drag = false;
    DragMode dragMode = DragMode.NONE;

    public Vector2 DragVector = Vector2.zero;

    Vector2 totalDrag = Vector2.zero;
    Vector2 dragOrigin = Vector2.zero;
      
    public void Start()
    {
        // The integer division gives a threshold of 1/50 of the screen width, for example 21
        // pixels on a 1080-wide screen.
        GameObject.FindObjectOfType<EventSystem>().pixelDragThreshold = Screen.width / 50;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        DragVector = Vector2.zero;
        totalDrag = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        int width = Screen.width;
        int height = Screen.height;

        
        // Pixel deltas become screen fractions, so 54 px on a 1080-wide screen adds 0.05.
        float dragX = eventData.delta.x / width;
        float dragY = eventData.delta.y / height;

        totalDrag += new Vector2(dragX, dragY);

      
        if (dragMode== DragMode.NONE)
        {
            Drag = true;
            dragMode = Mathf.Abs(totalDrag.x) > Mathf.Abs(totalDrag.y) ? DragMode.HOR : DragMode.VER;
            // Using the movement that chose the axis as the origin keeps it out of DragVector,
            // which stays zero on this first event.
            dragOrigin = totalDrag;
        }
        else
        {

            DragVector = totalDrag - dragOrigin;

            DragVector.x = dragMode == DragMode.HOR ? 
                DragVector.x  : 0;

            DragVector.y = dragMode == DragMode.VER ? 
                DragVector.y : 0;
        }
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // DragVector keeps its last value, so MenuPageSwitch can still read the final offset after
        // Drag turns false.
        Drag = false;
        dragMode = DragMode.NONE;
    }
}
