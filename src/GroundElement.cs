using UnityEngine;
using SELSAVIO;

public class GroundElement : BaseBuilding {
	private int slotId = -1;
	private int SlotId{
		get{
			if(slotId == -1){
				// Slot id is looked up once from the parent Slot and cached; -1 means not yet
				// resolved.
				slotId = GetComponentInParent<Slot>().Id;
			}
			return slotId;
		}
	}

	public override void UpdateStatus(int level,BuildingState state){
		string path = "Textures/City/city_clips";
		Material.mainTexture = Resources.Load<Texture2D>(path);
		// Slots with id FIELD_SLOT_AT or more use a smaller tile: a different atlas region and a 237x121
		// render quad instead of 256x142.
		if (SlotId >= BuildingLayer.FIELD_SLOT_AT) {
			Material.mainTextureOffset = new Vector2 (0.42188f, 0.607422f);
			Material.mainTextureScale = new Vector2 (0.23145f, 0.11816f);
			renderSlot.transform.localScale = new Vector3 (237f, 0f, 121f);
			renderSlot.transform.localPosition = new Vector3 (0.01f, 0f, -0.05f);
		} else {
			Material.mainTextureOffset = new Vector2 (0.46289f, 0.725586f);
			Material.mainTextureScale = new Vector2 (0.25f, 0.138672f);
			renderSlot.transform.localScale = new Vector3 (256f, 0f, 142f);
			renderSlot.transform.localPosition = new Vector3 (0.03f, 0f, 0f);
		}

	}

}
