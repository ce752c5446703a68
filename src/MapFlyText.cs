/*
 * Shows a floating "+num" label with either a sprite icon or a texture, and replays every tweener
 * on the label from the start; OnTweenFinish destroys the whole label object.
 */
using UnityEngine;

public class MapFlyText : MonoBehaviour
{
	public UILabel lblNum;
	public UISprite sprite;
	public UITexture item;

	public void Play(int num, string s_name, Texture texture)
	{
		lblNum.text = "+" + num.ToString();
        // An empty sprite name switches the label to the texture slot.
        if (string.IsNullOrEmpty(s_name))
        {
            sprite.gameObject.SetActive(false);
            item.gameObject.SetActive(true);
            item.mainTexture = texture;
        }
        else 
        {
            sprite.gameObject.SetActive(true);
            item.gameObject.SetActive(false);
            sprite.spriteName = s_name;
        }
		UITweener[] tweeners = lblNum.GetComponents<UITweener>();
		foreach (UITweener t in tweeners)
		{
			t.ResetToBeginning();
			t.PlayForward();
		}
	}

	public void OnTweenFinish()
	{
		Destroy(gameObject);
	}
}
