/*
 * Shows one selectable player avatar. SetData loads the avatar texture from Resources by path and
 * shows the border only when the entry is selected, and a click reports the entry's playerId
 * through ClickItemHandler.
 */
using UnityEngine;
using System;
using SELSAVIO;
using WelveLia;

public class PlayerInfoItem : ViewListItem {
	
	public static String TypeName="PlayerInfoItem";

    public UITexture imgLoad;

    public UISprite border; 

    private PlayerInfoItemVO vo;
	
	public PlayerInfoItem () {
	}

    /// <summary>
    /// Plain data for one entry; isSelect controls the border.
    /// </summary>
    public class PlayerInfoItemVO
    {
        public int playerId;
        public string playerName;
        public string avatarPath;
        public bool isSelect;

        public PlayerInfoItemVO()
        { 
            
        }

        public PlayerInfoItemVO( int playerId,  string playerName,string avatarPath,bool isSelect)
        {
            this.playerId = playerId;
            this.playerName = playerName;
            this.avatarPath = avatarPath;
            this.isSelect = isSelect;
        }
    }
	
	public override string Type
	{
		get {return TypeName;}
	}

    /// <summary>
    /// A public field rather than an event, so assigning it replaces any earlier handler. OnClick
    /// reads the vo stored by SetData.
    /// </summary>
    public Action<int> ClickItemHandler;

    public void SetData(PlayerInfoItemVO vo)
    { 
        this.vo = vo;
        imgLoad.mainTexture = Resources.Load<Texture2D>(vo.avatarPath);
        border.gameObject.SetActive(vo.isSelect);
    }

    public void OnClick()
    {
        if (ClickItemHandler != null)
        {
            ClickItemHandler(vo.playerId);
        }
    }


}
