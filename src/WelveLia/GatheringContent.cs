/*
 * Presents a gathering report. ParseContent deserializes its JSON into a private record, and the
 * properties expose the coordinates, resource kind, level, gathered amount and reward items. The
 * summary, and the title that mirrors it, fill the level and the localized resource name into a
 * translated line. Resource names and icons come from casting resource_type to MapTypeConstants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace WelveLia
{
	public class GatheringContent : MessageContentVO
	{
		GatheringJson details;
		public GatheringContent()
		{
		}

		override public string msgIco {
			get {
				return "Textures/msg/ico/ico_mail_gether";
			}
		}

		public override string SummaryTitle {
			get {
				return I18n.T("dialogs.message.gathering.title");
			}
		}

		public override string summary {
			get{
				Dictionary<string, object> data = new Dictionary<string, object>();
				data["level"] = level;
				data["type"] = resDesc;
				return I18n.T("dialogs.message.gathering.summarydesc", data);
			}
		}

		public override string title {
			get {
				return summary;
			}
			set{
				base.title = value;
			}
		}

		public int x{
			get{
				return details.x;
			}
		}

		public int y{
			get{
				return details.y;
			}
		}

		public string resType{
			get{
				return ((MapTypeConstants)details.resource_type).ToString();
			}
		}

		public string level{
			get{
				return details.resource_level.ToString();	
			}
		}

		public int gathered_amount{
			get{
				return details.gathered_amount;
			}
		}

		private List<ItemVO> _items;

		/// <summary>
		/// Built on the first read and cached, so a later ParseContent does not refresh it. If
		/// items is missing or is not a dictionary, the list stays empty.
		/// </summary>
		public List<ItemVO> items{
			get{
				if (_items == null) {
					_items = new List<ItemVO> ();
					if (details.items != null && details.items is Dictionary<string, object>) {
						Dictionary<string, object> items = details.items as Dictionary<string, object>;
						foreach (KeyValuePair<string, object> kv in items) {
							// Keys are item type ids as strings and values are amounts; for
							// example, {"1001": 5} becomes ItemVO(1001, 5). Convert.ToInt32 throws
							// if either one is not numeric.
							int itemTypeId = Convert.ToInt32 (kv.Key);
							int amount = Convert.ToInt32 (kv.Value);
							_items.Add (new ItemVO(itemTypeId, amount));
						}
					}
				}
				return _items; 
			}
		}

		public string resDesc{
			get{
				// The enum name is lowercased into the key, so WOOD gives common.wood.name.
				return I18n.T("common." + ((MapTypeConstants)details.resource_type).ToString().ToLower() + ".name");
			}
		}

		public string resIco{
			get{
				return ResourceManager.Instance.GetMapResourceIco ((MapTypeConstants)details.resource_type);
			}
		}

		protected override void ParseContent (string content)
		{
			details = JsonFx.Json.JsonReader.Deserialize<GatheringJson>(content);
		}
		class GatheringJson
		{
			public int x;
			public int y;
			public int resource_type;
			public int resource_level;
			public int gathered_amount;
			public int done_time;
			/// <summary>
			/// Declared as object because the parsed shape varies; items only reads it when it is a
			/// Dictionary&lt;string, object&gt;.
			/// </summary>
			public object items;
		}
	}
}
