/*
 * AllianceGiftVO exposes the alliance gift level, the experience and the level threshold, read
 * from AllianceProxy and GDSManager, plus a list of GiftItem rows. Seed fills each GiftItem from a
 * server gift record and looks up its item data at that moment. A gift's description and icon
 * depend on its state: unexpired gifts read the reward entries in gift_content, while expired
 * gifts rebuild their rewards from the gift table row for the current alliance level.
 */
using System;
using System.Collections.Generic;

namespace GKView {
	
		public class AllianceGiftVO : GKViewVO
		{
				public List<AllianceGiftVO.GiftItem> items = new List<AllianceGiftVO.GiftItem>();
				
				public AllianceGiftVO ()
				{
				}
				
				public int MaxLevel {get{return GDSManager.Instance.allianceGiftLevelGDS.Count;}}
				
				/// <summary>
				/// A stored level of zero or below counts as level 1, so TotalPoint always searches
				/// with a positive level.
				/// </summary>
				public int Level {
						get {
								var currentLevel = AllianceProxy.Instance.alliance.allianceGiftLevel;
								return currentLevel <=0 ? 1: currentLevel; 
						}
				}
				
				public int currentPoint {
						get {
								return AllianceProxy.Instance.alliance.gift_exp;
						}
				}
				
				public int TotalPoint 
				{
						get {return GDSManager.Instance.allianceGiftLevelGDS.Find (g=>{return g.ALLIANCE_GIFTLV == Level;}).END_POINT;}			
				}
				
				/// <summary>
				/// have expired or opened gift
				/// </summary>
				public bool haveClear 
				{
						get
						{
								return items.FindIndex (i=>{return i.IsExpired || i.HaveOpen;})>=0;
						}
				}
				
				/// <summary>
				/// Status values 1 and 2 drive IsExpired and HaveOpen below; any other value makes
				/// both false.
				/// </summary>
				public class GiftItem	{
						public int create_time;
						public int end_time;
						public object gift_content;
						public int gift_id;
						public Int64 id;
						public int player_id;
						public int status;
						
						private WelveLia.ItemVO item;
						
						public GiftItem ()
						{
						}
						
						/// <summary>
						/// Copies every field of the server record, then resolves item data from
						/// gift_id. ItemIco and ItemName read that item data, so Seed must have run
						/// first.
						/// </summary>
						public void Seed(	GKServer.ApiAllianceGiftVO item) {
								this.create_time = item.create_time;
								this.end_time = item.end_time;
								this.gift_content = item.gift_content;
								this.gift_id = item.gift_id;
								this.id = item.id;
								this.player_id = item.player_id;
								this.status = item.status;
								this.item = ItemProxy.Instance.getGdsItemVO(gift_id);
						}
						
						public UnityEngine.Texture2D ItemIco
						{
								get
								{
									return UnityEngine.Resources.Load<UnityEngine.Texture2D> (item.getIcoPath());
								}
						}
						
						public string ItemName{
								get{
										return item.name;
								}
						}
						public bool HaveOpen{
								get{
										return status == 2;
								}
						}
						public bool IsExpired
						{
								get
								{
										// Expired means the server time is past end_time while
										// status is still 1. At end_time itself the gift is not
										// yet expired.
										return Settings.ServerTime>end_time && status ==1;	
								}
						}
						
						public string Desc
						{
								get
								{
										if(IsExpired)
												return GetGDSDesc();
										else
												return GetGiftContent();
								}
						}
						
						/// <summary>
						/// Uses only the first reward entry, taking its type from index 0 and its
						/// id from index 1. With no entries, or when gift_content is not an
						/// int[][], type and id stay 0 and are passed on as 0.
						/// </summary>
						public object[] GetRwardIco(){
								int dataType = 0;
								int dataId = 0;
								if(IsExpired){
										var contents = ParseGiftContent();
									
										foreach(var content in contents){
												dataType = content[0];
												dataId = content[1];
												break;
										}
								}else if(gift_content is int[][]){
										foreach(var content in gift_content as int[][]){
												dataType = content[0];
												dataId = content[1];
												break;
										}
								}
								return Utils.getRewardParseData(dataType,dataId);
						}
						
					
						
						private int[][] ParseGiftContent(){
								int currentLevel = AllianceProxy.Instance.alliance.allianceGiftLevel;
								currentLevel = currentLevel<=0 ? 1:currentLevel;
								AllianceGiftGDS gds = GDSManager.Instance.allianceGiftGDS.Find (g=>{return g.ID == gift_id;});
								// Reads the table field by name through reflection; level 3, for
								// example, reads LEVEL_3. The value is a brace-delimited string
								// that is rewritten to brackets, so "{{1,2,3}}" becomes
								// "[[1,2,3]]" and parses as int[][].
								var field = gds.GetType().GetField("LEVEL_"+currentLevel);
								var levelawards = field.GetValue(gds) as string;
								var freplace = levelawards.Replace('{','[');
								var brplace = freplace.Replace('}',']');
								return JsonFx.Json.JsonReader.Deserialize<int[][]>(brplace);
						}
						
						/// <summary>
						/// Takes the name from the second element of the parse result. ITEM with
						/// count 5 gives "5 X name", RESOURCE, ALLIANCE and PLAYER give "+5 name",
						/// and any other type gives the empty string.
						/// </summary>
						private string ParseRewardData(int id ,int type , int count){
								var des = string.Empty;
								var extra = Utils.getRewardParseData(type,id);
								var name = extra[1];
								switch((RewardTypeConstants)type) {
								case RewardTypeConstants.ITEM:
										des = count+" X "+name;	
																	break;
								case RewardTypeConstants.RESOURCE:
								case RewardTypeConstants.ALLIANCE:
								case RewardTypeConstants.PLAYER: 
										des = "+"+count + " "+name;
										break;
								}
								
								return des;
						}
						
						private string GetGiftContent(){
								var des = string.Empty;
								// Reads each entry as type, id, quantity and ends every line with
								// a newline. A gift_content that is not an int[][] yields the
								// empty string.
								if(gift_content is int[][]){
									foreach(var content in gift_content as int[][]){
											var dataType = content[0];
											var dataId = content[1];	
											var quantify = content[2];
										des += ParseRewardData(dataId,dataType,quantify)+"\n";
									}
								}
								return des; 
						}
						
						private string GetGDSDesc(){
								var des = string.Empty;
								var contents = ParseGiftContent();
								
								foreach(var content in contents){
										var dataType = content[0];
										var dataId = content[1];		
										var quantify = content[3];
										des += ParseRewardData(dataId,dataType,quantify)+"\n";
								}
								return des;
						}
						
						/// <summary>
						/// Goes negative once the server time passes end_time.
						/// </summary>
						public int leftTime{get{return end_time - Settings.ServerTime;}}
				}
				
		}
	}
