/*
 * Chat message prepared for display. The full constructor stores the raw fields, strips the VIP
 * marker, and runs the text through the word filter into escape_msg. It then computes the title
 * and the system text once, so later edits to the public fields do not refresh chatTitle or
 * dynamicMsg. Messages from player id -1 are system messages; their text is a comma-separated code
 * that getDynamic turns into localized alliance notices. chatMSG chooses what to show, and the
 * translation properties hold the translated text and the flags that switch it on.
 */
using System;
using WelveLia;

namespace GKView {
		public class ChatVO : WelveLiaVO , ITranslator{
				public int player_id;
				public string player_name;
				public string msg;
				public int avatar;
				public string alliance_name;
				public int vip_level;
				public int time;
				public int chatType;
				/// <summary>
				/// Filtered text with the VIP marker removed; this, not msg, is what gets shown.
				/// </summary>
				private string escape_msg;
		
				public string chatTitle;
				public string dynamicMsg;

				public ChatVO () {
						// The strings are set before getTitle runs because it reads msg and
						// alliance_name.Length. player_id stays 0, so this counts as a non-system
						// chat with an empty title.
						this.escape_msg = this.msg = string.Empty;
						alliance_name = string.Empty;
						player_name = string.Empty;
						chatTitle = getTitle();
						dynamicMsg = getDynamic();
				}
		
				public ChatVO (int _playerid, string _playerName, string _msg, int _avatar, int _vipLevel, int _time,int _Type,string _allianceName = "") {
						this.player_id = _playerid;
						this.player_name = _playerName;
						this.msg = _msg;
						this.avatar = _avatar;
						this.vip_level = _vipLevel;
						this.time = _time;
						this.chatType = _Type;
						this.alliance_name = _allianceName;
						// The marker is removed before filtering, but msg keeps it so getTitle can
						// still detect it. The alliance name must not be null, since getTitle
						// reads its Length.
						this.escape_msg = WordFilterSystem.Ins.replaceSensitive (this.msg.Replace("{#&vip&#}",string.Empty), 0);
						this.chatTitle = getTitle();
						this.dynamicMsg = getDynamic();
				}
		
				public bool isSelf {
					get{
						return this.player_id == PlayerProxy.Instance.playerId;
					}
				}

				public string playerIco{
						get{
								if(isSystem){
									return "Textures/hero/ico/hero_ico_0";
								}
								return PlayerProxy.Instance.getIcoPath(avatar);
						}
				}
				
				/// <summary>
				/// System messages show their localized notice. Other messages show the translation
				/// only when it is switched on and non-empty, and the filtered text otherwise.
				/// </summary>
				public string chatMSG{
						get {
								if(isSystem){
										return dynamicMsg;
								}
								if(isShowTranslation && hasTranslation){
										return translation_msg;
								}else
								return this.escape_msg;
						}
				}
		
				private string getTitle(){
						var resultTitle = string.Empty;
						if(!this.isSystem) {
								// For VIP 5 in alliance ABC, with Bob sending a marked message,
								// the title is "[FFF843]VIP5[-] (ABC)Bob". Without the marker or
								// an alliance, those parts are left out.
								var virpLv = string.Format("[FFF843]VIP{0}[-] ",vip_level);
								var alName = string.Format("({0})",alliance_name);
								if(this.msg.Contains("{#&vip&#}"))
								{
										resultTitle += virpLv;
								}

								if(alliance_name.Length>0){
										resultTitle += alName;
								}
								resultTitle += player_name;
						}else{
								resultTitle = SELSAVIO.I18N.I18n.T("common.system");
						}
			
						return resultTitle;
				}
				
				private string getDynamic(){
						var result = string.Empty;
						if(isSystem){
								// The first comma field must parse as an int, or int.Parse throws.
								// JOIN, LEAVE and KICK_OUT use the second field, DEMOTE uses the
								// second to fourth, and other codes give the empty string.
								var content = msg.Split(',');
								var type = int.Parse(content[0]);
								switch((STRING_MSG_TYPE)type){
										case STRING_MSG_TYPE.JOIN:
												result = string.Format(SELSAVIO.I18N.I18n.T("alliance.dynamic1"),content[1]);
												break;
										case STRING_MSG_TYPE.LEAVE:
												result = string.Format(SELSAVIO.I18N.I18n.T("alliance.dynamic2"),content[1]);
												break;
										case STRING_MSG_TYPE.KICK_OUT:
												result = string.Format(SELSAVIO.I18N.I18n.T("alliance.dynamic3"),content[1]);
												break;
										case STRING_MSG_TYPE.DEMOTE:
												result = string.Format(SELSAVIO.I18N.I18n.T("alliance.dynamic4"),content[1],content[2],content[3]);
												break;
										default:
												result = string.Empty;
												break;
								}
						}
						return result;
				}
		
		
				public bool isSystem{
						get{
								return player_id==-1?true:false;
						}	
				}

                /// <summary>
                /// Only alliance chat is checked; the link counts only when splitting on '*' gives at
                /// least two parts.
                /// </summary>
                public bool isUrl
                {
                    get
                    {
                        if (chatType == (int)CHAT_TYPE.ALLIANCE)
                        {
                            string url = Utils.GetUrlFromText(escape_msg);
                            if (!string.IsNullOrEmpty(url))
                            {
                                string[] urls = url.Split('*');
                                if (urls != null && urls.Length > 1)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;                        
                    }
                }
		
		
		#region 翻译
		
			/// <summary>
			/// if any translation flag 
			/// </summary>
			/// <value><c>true</c> if this instance is show translation; otherwise, <c>false</c>.</value>
								public bool isShowTranslation {
										get;
										set;
								}
				/// <summary>
				/// if in translation
				/// </summary>
				/// <value><c>true</c> if this instance is translating; otherwise, <c>false</c>.</value>
				public bool isTranslating {
					get;
					set;
				}
				/// <summary>
				/// save to cache
				/// </summary>
				/// <value>The translation_msg.</value>
				public string translation_msg{
					get{
						return _translation_msg;
					}
					// Assigning a translation ends the translating state and switches its display
					// on, so chatMSG returns it at once.
					set{
						this._translation_msg = value;
						this.isTranslating = false;
						this.isShowTranslation = true;
					}
				}
				
				/// <summary>
				/// for long press menu
				/// </summary>
				/// <value>The source_msg.</value>
				public string source_msg{
					get{
						return this.escape_msg;
					}
				}
				
				private string _translation_msg;
				
				public bool hasTranslation {
					get{
						return !String.IsNullOrEmpty(translation_msg);
					}
				}
		
		#endregion

        public float itemheight { get; set; }
		
		public float itemtranslationheight { get; set; }
		
		public String md5Key {
			get {
				// Hashes the decimal player id followed by the time; player 12 at time 345, for
				// example, hashes "12345".
				return Utils.Md5Sum (player_id.ToString () + time.ToString ());
			}
		}
		
		/// <summary>
		/// Clears both flags but keeps the stored translation, so hasTranslation stays true.
		/// </summary>
		public void ResetData(){
			this.isShowTranslation = false;
			this.isTranslating = false;
		}
	}
}
