/*
 * Snaps a horizontal ScrollRect of character cells to the nearest cell and selects the centred
 * one. Each frame it stops scrolling past either end. When the list is not being dragged and moves
 * slowly, it eases the content toward the nearest snap position. It then derives the centred cell
 * index from the content position and swaps Select and UnSelect when that cell changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Snap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    
    public ScrollRect scrollRect;
    public GridLayoutGroup grid;

    RectTransform content;

    CharacterPreview snapSelect;
    bool drag = false;
    // Use this for initialization
    void Start () {
        content = scrollRect.content;
    }
    
    // Update is called once per frame
    void Update () {

        int count = grid.gameObject.transform.childCount;
        float cellSize = grid.cellSize.x;

        //prevent rubberbanding
        if (content.anchoredPosition.x<-count*(cellSize-1)+(cellSize/2)
            ||content.anchoredPosition.x>0-(cellSize/2))
        {
            scrollRect.velocity = Vector2.zero;
        }

        if (!drag)
        {
            // Snapping waits until the speed falls below 300, so a fast fling keeps gliding first.
            if (scrollRect.velocity.magnitude < 300)
            {
                scrollRect.velocity = Vector2.zero;
                // Snap positions lie at k·cellSize − cellSize/2. With a cell size of 200, x=-450
                // rounds (−350/200) to −2, which gives a snap position of −500.
                float gotoPos = Mathf.Round((content.anchoredPosition.x + (cellSize / 2)) / cellSize) *
                                    cellSize - (cellSize / 2);

                gotoPos = Mathf.Clamp(gotoPos, -((count) * (cellSize -1) )+(cellSize/2) , 0 - (cellSize/2));
                content.anchoredPosition = new Vector2(Mathf.Lerp(content.anchoredPosition.x, gotoPos, 0.2f), content.anchoredPosition.y);
            }
        }
       

        // Inverts the snap formula, so x=-500 with cells of 200 gives index 2.
        int snapElemIdx= Mathf.RoundToInt(-(content.anchoredPosition.x+cellSize/2) / cellSize);

        // Clamping keeps GetChild within the children, even while the content is dragged past an
        // end.
        snapElemIdx = Mathf.Clamp(snapElemIdx, 0, count-1);
        CharacterPreview snap = content.transform.GetChild(snapElemIdx).
            GetComponentInChildren<CharacterPreview>();

        if (snap != snapSelect)
        {
            if(snapSelect != null)
                snapSelect.UnSelect();
            snapSelect = snap;
            snapSelect.Select();
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        drag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        drag = false;
    }
}
