/*
 * Flies a copy of a UI icon to a target in the main chrome and plays a level-up sound near the end
 * of the flight. Each public entry point finds the icon's visual center, then calls a private
 * setup that fills the shared desPos, resPos and duration fields and schedules the sound. Only
 * then does it pass those fields to collectResTween, so the setup must run first. The returned fly
 * icon is then dressed as an item, a bookmark or a quality-tinted equipment piece.
 */
using UnityEngine;
using SELSAVIO;

public class LevelUpCollectEffect : FlyEffect
{
	private Vector3 desPos;
	private Vector3 resPos;
	private float  duration;

	public void collectionItems(PlayerLevelupItem item)
	{
		// Items from the level-up list fly with orthographic size 8 instead of the default 7.
		collectionItems(item.ico, 8);
	}

	public void collectionItems(Vector3 position, Texture texture, int itemCount = -1, float orthographicSize = 7.0f)
	{
		collectionItems(position, "Store");
		FlyIcon flyIcon = collectResTween(resPos, desPos, duration, null, texture, orthographicSize, 0, false, false, true, 0.1f);
		SetItemCount(flyIcon.texture, itemCount);
	}

	public void collectionItems(UITexture ico, float orthographicSize = 7.0f)
	{
		Vector3 position = getItemResPosition(ico);
		collectionItems(position, "Store");
		FlyIcon flyIcon = collectResTween(resPos, desPos, duration, null, ico.mainTexture, orthographicSize, 0, false, false, true, 0.1f);
		setIcoBg(flyIcon.texture, true);
	}

	public void collectionBookMarkIco (UISprite ico, float orthographicSize = 7.0f) {
		Vector3 position = getItemResPosition (ico);
		collectionItems (position, "bookmark");
		FlyIcon flyIcon = collectResTween (resPos, desPos, duration, ico.spriteName, null, orthographicSize, 0, false, false, true, 0.1f);
		setIcoBg (flyIcon.sprite, true);
	}

	private void collectionItems(Vector3 position, string targetName = "Store")
	{
		// The literal "Store" targets the Store child under the bottom-right chrome; any other
		// name, such as "bookmark", targets the map search control.
		if(targetName == "Store")
		{
			desPos = MainGame.Instance.chrome.bottomRight.transform.FindChild(targetName).position;
		}
		else
		{
			desPos = MainGame.Instance.chrome.mapSearch.transform.position;
		}
		resPos = position;
		// The duration is the base value stretched by 1.2, and the sound fires at 75% of it. A
		// base of 1.0 gives 1.2, with the sound after 0.9.
		duration = getDuration(resPos, desPos) * 1.2f;
		Invoke("playSound", duration * 0.75f); 
	}

	public void collectionEquipment(UITexture ico, int quality, float orthographicSize = 7.0f) {
		Vector3 position = getItemResPosition( ico );
		collectionEquipment(position);
		FlyIcon flyIcon = collectResTween(resPos, desPos, duration, null, ico.mainTexture, orthographicSize, 0, false, false, true, 0.1f);
		setIcoBg(flyIcon.texture, false, quality);
	}

	private void collectionEquipment(Vector3 position){
		desPos = MainGame.Instance.chrome.avatar.avatarIco.transform.position;
		resPos = position;
		duration = getDuration(resPos, desPos) * 1.2f;
		Invoke("playSound", duration * 0.75f); 
	}

	protected void playSound()
	{
		SoundManager.Instance.PlaySound("building_levelup");
	}

	/// <summary>
	/// The transform sits on the pivot, so half the scaled width or height is moved toward the
	/// center. Example: a 100x40 TopLeft widget at root scale 0.01 shifts x by +0.5 and y by -0.2.
	/// A Center pivot is returned unchanged.
	/// </summary>
	private Vector3 getItemResPosition(UIBasicSprite ico)
	{
		float sacle = Utils.getChromeUIRootScale();
		float width = ico.width * 0.5f * sacle;
		float height = ico.height * 0.5f * sacle;
		Vector3 position = ico.transform.position;
		if(ico.pivot == UIWidget.Pivot.Top || ico.pivot == UIWidget.Pivot.TopLeft || ico.pivot == UIWidget.Pivot.TopRight)
		{
			position.y -= height;
		}
		else if(ico.pivot == UIWidget.Pivot.Bottom || ico.pivot == UIWidget.Pivot.BottomLeft || ico.pivot == UIWidget.Pivot.BottomRight)
		{
			position.y += height;
		}
		if(ico.pivot == UIWidget.Pivot.Left || ico.pivot == UIWidget.Pivot.BottomLeft || ico.pivot == UIWidget.Pivot.TopLeft)
		{
			position.x += width;
		}
		else if(ico.pivot == UIWidget.Pivot.Right || ico.pivot == UIWidget.Pivot.BottomRight || ico.pivot == UIWidget.Pivot.TopRight)
		{
			position.x -= width;
		}
		return position;
	}

	/// <summary>
	/// Items show item_bg and hide equip_quality; equipment does the reverse and tints
	/// equip_quality by quality. Both children must exist on the fly icon.
	/// </summary>
	private void setIcoBg(UIBasicSprite ico, bool isItem, int quality = 1){
		ico.transform.FindChild( "item_bg" ).gameObject.SetActive( isItem );
		GameObject obj = ico.transform.FindChild( "equip_quality" ).gameObject;
		obj.SetActive( !isItem );
		if(!isItem){
			obj.GetComponent<UITexture>().color = Utils.getQualityColor( quality );
		}
	}

	private void SetItemCount(UIBasicSprite ico, int count)
	{
		// A count of -1 shows no count. The number label is optional, and a count of 5 displays as
		// x5.
		if (count == -1)
			return;
		
		Transform trans = ico.transform.Find ("number");
		if(null != trans)
		{
			UILabel label = (UILabel)trans.GetComponent (typeof(UILabel));
			label.gameObject.SetActive(true);
			label.text = "x" + count;
		}
	}
}
