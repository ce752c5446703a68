/*
 * Shows one tower report row: subtitle, new flag, a coordinate link to the map and time, followed
 * by either a single left description or a set of resource lines. SetData stores the content and
 * calls SetResource, which branches on msgType. The arrays items, resIco, lblResDesc and
 * lblResNumber are indexed together, so they need matching lengths.
 */
using UnityEngine;
using WelveLia;
using System;

public class MapTowerListItem : ViewListItem {

	public static string TypeName = "MapTowerListItem";

	public UILabel lblSubTitle;
	public UISprite newFlag;
	public LinkButton linkCoord;
	public UILabel lblTime;

	public GameObject resGroup;
	public GameObject[] items;
	public UISprite[] resIco;
	public UILabel[] lblResDesc;
	public UILabel[] lblResNumber;

	public UILabel lblLeftDesc;
	public UILabel lblRightDesc;

	MapTowerContent content;

	public override string Type{
			get{
				return TypeName;
			}
		}

	public void SetData(MapTowerContent content){
		this.content = content;
		lblSubTitle.text = content.subTitle;
		newFlag.gameObject.SetActive(content.isNew);
		linkCoord.SetLinkText("X: " + content.x + " Y: " + content.y, content.x, content.y);
		linkCoord.OnLinkHandler += OnLinkHandler;
		lblTime.text = content.formatTime();

		SetResource();
	}

	void OnLinkHandler(int x, int y){
		MessageProxy.Instance.LinkToMapCoord(x, y);
	}


	void SetResource(){
		// Scout Only to Show Left Description
		if(content.msgType == 17){
			// In this branch the resource group is hidden and only the left and right descriptions
			// are shown.
			resGroup.SetActive(false);
			lblLeftDesc.gameObject.SetActive(true);
			lblLeftDesc.text = content.resDesc;
			lblRightDesc.text = content.desc;
		}else{
			resGroup.SetActive(true);
			lblLeftDesc.gameObject.SetActive(false);
			
			// Slots beyond the content's resource types are hidden. Example: three slots and two
			// types hide the third slot; types beyond the slot count are not shown.
			for (int i = 0, cnt = items.Length; i < cnt; i++) {
				if(i < content.resource_types.Count){
					items[i].gameObject.SetActive(true);
					resIco[i].spriteName = content.getResIcoByType(content.resource_types[i]);
					lblResDesc[i].text = content.getResDescByType(content.resource_types[i]);
					lblResNumber[i].text = " +" + ExtraMethods.FormatWithComma(content.getGathered_amountByType(content.resource_types[i]));
					
					Utils.ConnectLabel(lblResDesc[i], lblResNumber[i], 0, false, 0);
				}else{
					items[i].gameObject.SetActive(false);
				}
			}
			
			lblRightDesc.text = content.desc;
		}
	}
}
