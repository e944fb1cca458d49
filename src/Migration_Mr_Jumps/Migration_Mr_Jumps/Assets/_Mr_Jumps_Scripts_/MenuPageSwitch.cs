/*
 * Slides a panel across three pages, numbered 0 to 2, with page 1 at the centre. While a MenuDrag
 * is active and the menu is in its main state, the panel follows the drag. On release, a
 * horizontal drag past 0.2 of the screen width changes the page. Otherwise the panel eases toward
 * the current page's position.
 */
using UnityEngine;

public class MenuPageSwitch : MonoBehaviour {

    public MenuDrag drag;

    public enum Pages { MAIN,CHARACTER,OPTIONS};

    int pageNum = 1;
    int referencePageNum = 1;
    int lastPageNum = 2;

    public Pages Page
        {
        get
        {
            // Page 2 maps to CHARACTER, page 1 to MAIN and page 0 to OPTIONS.
            return
                pageNum==2?Pages.CHARACTER:pageNum==1?Pages.MAIN:Pages.OPTIONS;
        }
    }
    RectTransform rt;

    MenuController mc;

    // Use this for initialization
    void Start () {

        rt = GetComponent<RectTransform>();
        mc = GetComponentInParent<MenuController>();
    }

    bool dragged = false;
    // Update is called once per frame
    void Update () {

        if (drag.Drag && mc.IsInMainMenu())
        {
            dragged = true;
            // The offset from the reference page in panel widths. For example, page 0 with an
            // 800-wide panel sits at -800.
            float myPos = rt.rect.width * (pageNum - referencePageNum);

          

            float scrollSpeed = 1.0f;
            // Dragging past the first or last page moves the panel only a fifth as far, which
            // gives a resisting feel.
            if ((pageNum == 0 && drag.DragVector.x < 0)
             || (pageNum == lastPageNum && drag.DragVector.x > 0))
            {
                scrollSpeed = 5.0f;
            }

            // A drag of 0.1 screen widths shifts the panel 100 units, or 20 units at an edge.
            rt.localPosition = new Vector3(  myPos+ ((drag.DragVector.x * 1000)/scrollSpeed), 0, 0);
        }
        else
        {
            if (dragged)
            {
                dragged = false;

                // A drag shorter than 0.2 either way keeps the page, and the following frames ease
                // the panel back.
                if(drag.DragVector.x < -0.2f)
                {
                    MoveLeft();

                }else
                if (drag.DragVector.x > 0.2f)
                {
                    MoveRight();
                }
            }
            else
            {
                float myPos = rt.rect.width * (pageNum - referencePageNum);
                // Moves 20% of the remaining distance each frame, so the panel approaches the
                // target without overshooting.
                rt.localPosition = Vector3.Lerp(rt.localPosition, new Vector3(myPos, 0, 0),0.2f);
            }

        }
	}

    public void MoveLeft()
        {
        pageNum = Mathf.Clamp(pageNum - 1, 0, lastPageNum);
    }

    public void MoveRight()
    {
        pageNum = Mathf.Clamp(pageNum + 1, 0, lastPageNum);
    }

    public float PagePosition()
    {
        if (!dragged)
            return pageNum;

        // The drag is clamped to ±1 page, so a live drag of 0.4 on page 1 reports 1.4.
        return pageNum + Mathf.Clamp(drag.DragVector.x,-1.0f,1.0f);
    }
}
