/*
 * Shows all emojis as horizontally paged list cells, with a row of page dots beneath them. Awake
 * sets the list view's sizing and callbacks, and Init must then be called to compute the page
 * count, build the dots, reload the list and focus a page. Each finished drag moves the lit dot to
 * the focused page. A click passes from the element to the page item to this panel, and out
 * through clickEmoji.
 */
using UnityEngine;
using System;

public class ChatEmojiPanel : MonoBehaviour
{
    public Action<string> clickEmoji;
    public GKListView listView;
    public ChatEmojiPageItem pageItemTemplate;
    /// <summary>
    /// With 21 per page and 80 emojis, the list has ceil(80 / 21) = 4 pages.
    /// </summary>
    public static int eachPageNum = 21;
    public static int totalNum = 80;

    int pageCount;
    public Transform pagePointsParent;
    float pagePointCenterX;
    float pagePointY;
    public UISprite pagePointTemp;

    public UISprite blackAlpha;

    /// <summary>
    /// Index of the lit page dot; it is -1 until the first focus and kept across Init calls, so
    /// reopening returns to the last viewed page.
    /// </summary>
    int currentIndex = -1;

    void Awake()
    {
        BoxCollider bc = (BoxCollider)pageItemTemplate.GetComponent(typeof(BoxCollider));
        // Cell width is the page template's collider width plus 30 of spacing, and focusing
        // centres on half a cell.
        listView.cellWidth = bc.size.x + 30;
        listView.cellHeight = bc.size.y;
        listView.focusOffset = listView.cellWidth * 0.5f;
        listView.focusScale = 1;
        listView.focusArea = listView.cellWidth;
        listView.focusItem = true;
        listView.itemForRowAtIndexPath = new GKListView.GetItem (ItemForRowAtIndexPath);
        listView.numOfRows = new GKListView.NumOfRows (GetTotal);
        listView.onListViewDragFinished = HandleOnFinished;

        pagePointTemp.gameObject.SetActive (false);
        pagePointCenterX = pagePointTemp.transform.localPosition.x;
        pagePointY = pagePointTemp.transform.localPosition.y;
        // The dim backdrop is made 100 larger than the screen in each dimension so its edges stay
        // off-screen.
        blackAlpha.width = Utils.screenWidth + 100;
        blackAlpha.height = Utils.screenHeight + 100;
    }

    void HandleOnFinished()
    {
        // Dots are looked up by child name, which must equal the page index.
        int curIndex = listView.FocusedItemIndex;
        if(currentIndex >=0)
        {
            pagePointsParent.FindChild (currentIndex.ToString()).GetComponent<UISprite>().spriteName = "common_lightoff";
        }
        pagePointsParent.FindChild (curIndex.ToString()).GetComponent<UISprite>().spriteName = "common_lighton";
        currentIndex = curIndex;
    }

  
    public void Init()
    {
        pageCount = Mathf.CeilToInt ((float)totalNum / eachPageNum);
        InitPagePoints ();
        listView.ReloadData ();
        listView.Focus (currentIndex >= 0?currentIndex:0);
        // Dragging is turned off when all emojis fit on one page.
        listView.dragPanel.enabled = (pageCount > 1);
        // Called directly so the dot for the restored page lights up without waiting for a drag.
        HandleOnFinished ();
    }

    void InitPagePoints()
    {
        // Existing dots are reused and all switched off first; any extra ones are created from the
        // template and named by their index.
        int childcount = pagePointsParent.childCount;
        int pointCount = pageCount;
        for (int i = 0; i < childcount; i++)
        {
            pagePointsParent.GetChild (i).GetComponent<UISprite>().spriteName = "common_lightoff";
        }
        if (pointCount > 0)
        {
            int pointDistance = 38;
            // Dots are spaced 38 apart and centred on the template's x; for 4 pages they sit at
            // -57, -19, 19 and 57 from it.
            float firstPointX = pagePointCenterX - (pointCount - 1) * 0.5f * pointDistance;
            for (int i = 0; i < pointCount; i++)
            {
                UISprite pagePoint = null;
                if (i < childcount)
                {
                    pagePoint = pagePointsParent.GetChild (i).GetComponent<UISprite>();

                }
                else
                {
                    pagePoint = (UISprite)Instantiate(pagePointTemp);
                    pagePoint.transform.parent = pagePointsParent;
                    pagePoint.transform.Reset();
                    pagePoint.gameObject.name = i.ToString();
                }
                pagePoint.gameObject.SetActive(true);
                pagePoint.transform.localPosition = new Vector3(firstPointX, pagePointY, 0);
                firstPointX += pointDistance;
            }
            if(pointCount < childcount)
            {
                for(int i = pointCount; i < childcount; i++)
                {
                    Destroy(pagePointsParent.FindChild(i.ToString()));
                }
            }
        }
    }

    ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ViewListItem item = null;
        // A pooled page item is reused when one is available; either way, Create rebuilds its
        // emojis for this index.
        item = listView.DequeueReusableItem (pageItemTemplate.Type) as ViewListItem;
        if (null == item)
        {
            item = listView.CreateNewItem (pageItemTemplate) as ViewListItem;
            item.Visible = true;
        }
        (item as ChatEmojiPageItem).Create (index,pageCount);
        (item as ChatEmojiPageItem).clickEmoji = ClickEmojiHandler;

        return item;
    }

    int GetTotal(GKListView listView)
    {
        return Mathf.CeilToInt ((float)totalNum / eachPageNum);
    }

    private void ClickEmojiHandler(string spriteName)
    {
        if (clickEmoji != null)
        {
            clickEmoji(spriteName);
        }
    }  
}
