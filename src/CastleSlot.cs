/*
 * Shows one of thirty castle appearances by switching child sprites on or off and giving the
 * visible ones a texture. Awake collects every child SpriteRenderer, inactive ones included, and
 * maps levels 1 to 30 to the arrays set in the Inspector. ShowLevel and UpdateColor do nothing
 * before Awake has run. A static cache shares one Material per texture path across all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastleSlot:MonoBehaviour
{
	public SpriteRenderer[] level1 ;  //初始数据
	public SpriteRenderer[] level2 ;  //初始数据
	public SpriteRenderer[] level3 ;  //初始数据
	public SpriteRenderer[] level4 ;  //初始数据
	public SpriteRenderer[] level5 ;  //初始数据
	public SpriteRenderer[] level6 ;  //初始数据
	public SpriteRenderer[] level7 ;  //初始数据
	public SpriteRenderer[] level8 ;  //初始数据
	public SpriteRenderer[] level9 ;  //初始数据
	public SpriteRenderer[] level10 ;  //初始数据
	public SpriteRenderer[] level11 ;  //初始数据
	public SpriteRenderer[] level12 ;  //初始数据
	public SpriteRenderer[] level13 ;  //初始数据
	public SpriteRenderer[] level14 ;  //初始数据
	public SpriteRenderer[] level15 ;  //初始数据
	public SpriteRenderer[] level16 ;  //初始数据
	public SpriteRenderer[] level17 ;  //初始数据
	public SpriteRenderer[] level18 ;  //初始数据
	public SpriteRenderer[] level19 ;  //初始数据
	public SpriteRenderer[] level20 ;  //初始数据
	public SpriteRenderer[] level21 ;  //初始数据
	public SpriteRenderer[] level22 ;  //初始数据
	public SpriteRenderer[] level23 ;  //初始数据
	public SpriteRenderer[] level24 ;  //初始数据
	public SpriteRenderer[] level25 ;  //初始数据
	public SpriteRenderer[] level26 ;  //初始数据
	public SpriteRenderer[] level27 ;  //初始数据
	public SpriteRenderer[] level28 ;  //初始数据
	public SpriteRenderer[] level29 ;  //初始数据
	public SpriteRenderer[] level30 ;  //初始数据
	/// <summary>
	/// Shared by every CastleSlot and keyed by Resources path, so all slots in the same level band
	/// reuse one Material instead of making a new one on each call.
	/// </summary>
	private static Dictionary<string, Material> materialLib = new Dictionary<string, Material>();

	private SpriteRenderer[] rendererList;
	private Dictionary<int,SpriteRenderer[]> dic;
	
	private void Awake(){
		// Passing true includes inactive children, so sprites hidden by an earlier ShowLevel can
		// be turned back on.
		rendererList = this.GetComponentsInChildren<SpriteRenderer>(true);
		dic = new Dictionary<int,SpriteRenderer[]>{
			{1,level1},{2,level2},{3,level3},{4,level4},{5,level5},
			{6,level6},{7,level7},{8,level8},{9,level9},{10,level10},
			{11,level11},{12,level12},{13,level13},{14,level14},{15,level15},
			{16,level16},{17,level17},{18,level18},{19,level19},{20,level20},
			{21,level21},{22,level22},{23,level23},{24,level24},{25,level25},
			{26,level26},{27,level27},{28,level28},{29,level29},{30,level30}
		};
	}

	/// <summary>
	/// Tints every child renderer, whether it is shown or hidden.
	/// </summary>
	public void UpdateColor(Color color){
		if(rendererList != null)
		{
			foreach(SpriteRenderer r in rendererList) {
				r.material.color = color;
			}
		}
	}

	public void ShowLevel(int level){
		if(dic == null){
			return;
		}
		// Only the array lookup is clamped. For example, 0 selects level1 and 42 selects level30.
		int l = Mathf.Clamp(level,1,30);
		var arr = dic[l];


		string path = GetPathByLevel(level);

		Material mat = null;
		if(materialLib.ContainsKey(path)){
			mat = materialLib[path];
		}else{
			mat = new Material (Shader.Find ("Mobile/Transparent/Vertex Color"));
			mat.mainTexture = Resources.Load<Texture2D>(path);
			materialLib.Add(path,mat);
		}

		foreach(SpriteRenderer r in rendererList) {
			bool isActive = false;
			foreach(SpriteRenderer item in arr){
				// Children are matched to the level array by name, not by reference. A match is
				// activated and gets the shared material; any other child is deactivated.
				if(r.name == item.name){
					isActive = true;
					r.material = mat;
					break;
				}
			}

			r.gameObject.SetActive(isActive);
		}


	}

	/// <summary>
	/// Maps a level to its texture band: 1 to 6, 7 to 18, or 19 to 30. For example, level 10 yields
	/// "Map/map_city/6-18".
	/// </summary>
	private string GetPathByLevel(int level){
		string path = string.Empty;

		if(level >= 1 && level <= 6){
			path = "Map/map_city/1-6";
		}

		if(level >= 7 && level <= 18){
			path = "Map/map_city/6-18";
		}

		if(level >= 19 && level <= 30){
			path = "Map/map_city/19-30";
		}

		return path;
	}
}
