/*
 * Reports a click on one emoji to clickHandler, passing the sprite name shown on this object's
 * UISprite.
 */
using UnityEngine;
using System;

public class ChatEmojiElement : MonoBehaviour
{
    public Action<string> clickHandler;

    private void OnClick()
    {
        if (clickHandler != null)
        {
            clickHandler(GetComponent<UISprite>().spriteName);
        }
    }  
}
