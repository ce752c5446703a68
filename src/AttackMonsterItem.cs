/*
 * Displays one reward entry in a list. The reward type in the value object picks what is shown: an
 * item texture, or a resource sprite with a comma-formatted count.
 */
using UnityEngine;
using System;

public class AttackMonsterItem : ViewListItem
{
    public static string TypeName = "AttackMonsterItem";
	
	public UITexture _ico;
    public UISprite _sprite;
	public UILabel lblCount;
	
	public override string Type
    {
        get { return TypeName; }
    }
	
	/// <summary>
	/// When _ico is not assigned, this looks it up on a child named "ico" and logs an error if the
	/// child or the texture is missing. It then calls ExtraMethods.Reset on the transform.
	/// </summary>
	public override void initUI()
    {

        if (_ico == null)
        {
            Transform child = this.transform.FindChild("ico");
            if (child != null)
            {
                _ico = (UITexture)child.GetComponent(typeof(UITexture));
            }
            if (child == null || _ico == null)
            {
                Debug.LogError("-----Can't find child 'ico' in AttackMonsterItem!");
            }
        }
		ExtraMethods.Reset(transform);
	}

	/// <summary>
	/// A type other than ITEM or RESOURCE leaves every widget's visibility as it was.
	/// </summary>
	public void initData(AttackMonsterItemVo vo)
	{
		if (vo.type == RewardTypeConstants.ITEM)
        {
			_ico.gameObject.SetActive(true);
			_ico.mainTexture = vo.texture;
            _sprite.gameObject.SetActive(false);
            lblCount.gameObject.SetActive(false);
		}
        else if (vo.type == RewardTypeConstants.RESOURCE)
        {
			_ico.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);
            _sprite.spriteName = vo.ico;
            lblCount.gameObject.SetActive(true);
            lblCount.text = ExtraMethods.FormatWithComma(vo.count);
		}
	}

}

public class AttackMonsterItemVo : WelveLiaVO
{
	public string ico;
	public int count;
	public RewardTypeConstants type;

    /// <summary>
    /// Loads a Texture2D from Resources on every read, using ico as the path, and caches nothing.
    /// </summary>
    public Texture texture
    {
        get { return (Texture)Resources.Load<Texture2D>(ico); }
    }
}
