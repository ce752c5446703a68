/*
 * Builds one page of emoji buttons for the paged emoji list, laying them out in rows of seven and
 * relaying each click's sprite name to clickEmoji.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChatEmojiPageItem : ViewListItem
{
    public static string TypeName = "ChatEmojiPageItem"; 
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public Action<string> clickEmoji;
    public ChatEmojiElement emojiItemTemplate;
    List<ChatEmojiElement> emojiList = new List<ChatEmojiElement> ();

    public void Create(int pageIndex,int pageCount)
    {
        // Old elements are destroyed first because reused list items are rebuilt for whatever page
        // index they are given next.
        Clear ();
        float posX = 0;
        float posY = 0;
        int curPageTotal;
        // Every page but the last is full; with 80 emojis and 21 per page, page 3 of 4 gets 80 -
        // 63 = 17.
        if (pageIndex < pageCount - 1)
        {
            curPageTotal = ChatEmojiPanel.eachPageNum;
        }
        else
        {
            curPageTotal = ChatEmojiPanel.totalNum - pageIndex * ChatEmojiPanel.eachPageNum;
        }

        // Indices are global across pages, so page 1 covers emojis 21 to 41.
        for (int i = pageIndex * ChatEmojiPanel.eachPageNum; i < pageIndex * ChatEmojiPanel.eachPageNum + curPageTotal; i++)
        {
            ChatEmojiElement elem = Instantiate(emojiItemTemplate).GetComponent<ChatEmojiElement> ();
            // The scale is saved before reparenting and restored after, so the element keeps the
            // template's local size.
            Vector3 scale = elem.transform.localScale;
            elem.transform.parent = transform;
            elem.transform.localScale = scale;
            elem.transform.localPosition = new Vector3 (posX, posY, 0);
            // Sprite names are "#" plus the index padded to three digits, so index 7 becomes
            // "#007".
            elem.GetComponent<UISprite>().spriteName = ("#" + i.ToString().PadLeft(3,'0'));          
            elem.clickHandler = ClickEmojiHandler;
            // The row break tests the global index, so rows line up with each page's start only
            // while eachPageNum is a multiple of 7; cells step 90 across and rows step 76 down.
            if ((i + 1) % 7 == 0)
            {
                posX = 0;
                posY -=  76;
            }
            else
            {
                posX += 90;
            }
            emojiList.Add (elem);
        }
    }

    private void ClickEmojiHandler(string spriteName)
    {
        if (clickEmoji != null)
        {
            clickEmoji(spriteName);
        }
    }  

    void Clear()
    {
        for (int i = emojiList.Count - 1; i >= 0; i--)
        {
            Destroy (emojiList[i].gameObject);
        }
        emojiList.Clear ();
    }
}
