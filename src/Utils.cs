using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;

/// <summary>
/// Shared helpers: button states, label layout, gold prices, time and text utilities. Times are
/// unix seconds; "now" is the server clock (Settings.ServerTime).
/// </summary>
public static class Utils
{
	public static UIRoot root;

	/// <summary>
	/// Resource ids as the design tables use them (GDS_resources ID, CostConstants, reward ids).
	/// </summary>
	private static readonly string[] resourceNames = { "", "food", "wood", "stone", "ore", "silver", "gold" };

	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static void enabledButton(UIButton button)
	{
		button.isEnabled = true;
	}

	public static void disabledButton(UIButton button)
	{
		button.isEnabled = false;
	}

	public static void disabledButton(UIButton button, Color color)
	{
		button.disabledColor = color;
		button.isEnabled = false;
	}

	public static Color getQualityColor(int quality)
	{
		switch ((ItemQualityConstants)quality)
		{
			case ItemQualityConstants.GREEN: return new Color(0.33f, 0.8f, 0.29f);
			case ItemQualityConstants.BLUE: return new Color(0.2f, 0.55f, 0.95f);
			case ItemQualityConstants.PURPLE: return new Color(0.66f, 0.3f, 0.9f);
			case ItemQualityConstants.RED: return new Color(0.9f, 0.2f, 0.2f);
			case ItemQualityConstants.ORANGE: return new Color(1f, 0.55f, 0.1f);
			default: return Color.white;
		}
	}

	public static Color getQualityColor(ItemQualityConstants quality)
	{
		return getQualityColor((int)quality);
	}

	/// <summary>
	/// Troop tiers in roman numerals: 1 gives "I", 4 "IV", 10 "X".
	/// </summary>
	public static string getTroopLevel(int level)
	{
		if (level <= 0)
		{
			return level.ToString();
		}
		int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < values.Length; i++)
		{
			for (; level >= values[i]; level -= values[i])
			{
				sb.Append(numerals[i]);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// "[TAG]Name", or just the name without a tag.
	/// </summary>
	public static string AddBrackets(string tag, string name)
	{
		return string.IsNullOrEmpty(tag) ? name : "[" + tag + "]" + name;
	}

	/// <summary>
	/// Puts the second label right after the first (space pixels apart, moved by offsetY). With
	/// center the pair is centred on x 0 of their parent, otherwise the first label stays put.
	/// </summary>
	public static void ConnectLabel(UILabel first, UILabel second, int space = 0, bool center = true, int offsetY = 0)
	{
		float left = center ? -(first.width + space + second.width) * 0.5f : LeftEdge(first);
		PlaceLeftEdge(first, left, 0f);
		PlaceLeftEdge(second, left + first.width + space, offsetY);
	}

	/// <summary>
	/// Centres an icon and the label after it (space pixels apart) in a container of the given
	/// width centred on x 0; a pair wider than the container starts at its left edge.
	/// </summary>
	public static void ConnectLabelAndIco(int containerWidth, UIWidget ico, UILabel label, int space = 0)
	{
		float total = ico.width + space + label.width;
		float left = containerWidth > 0 && total > containerWidth ? -containerWidth * 0.5f : -total * 0.5f;
		PlaceLeftEdge(ico, left, 0f);
		PlaceLeftEdge(label, left + ico.width + space, 0f);
	}

	private static float LeftEdge(UIWidget w)
	{
		return w.transform.localPosition.x - w.pivotOffset.x * w.width;
	}

	private static void PlaceLeftEdge(UIWidget w, float left, float dy)
	{
		Vector3 p = w.transform.localPosition;
		w.transform.localPosition = new Vector3(left + w.pivotOffset.x * w.width, p.y + dy, p.z);
	}

	/// <summary>
	/// Localized name of a stat: "effect." + the PropertyConstants name in lower case. A table's
	/// effect code (the property times ten plus its kind) is turned back into the property first.
	/// </summary>
	public static string getPropertyName(int property)
	{
		return getPropertyName(PropertyProxy.Instance.GetProperyEnum(property));
	}

	public static string getPropertyName(PropertyConstants property)
	{
		return I18n.T("effect." + property.ToString().ToLower());
	}

	/// <summary>
	/// A date and time for a past event (message, chat, last login), in local time.
	/// </summary>
	public static string FormatTime(long timestamp)
	{
		return epoch.AddSeconds(timestamp).ToLocalTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Opens the player's alliance, or the alliance introduction when the player has none. isUI
	/// marks an open from the chrome button (it may start the alliance tutorial).
	/// </summary>
	public static void PressAllianceButton(bool isUI)
	{
		if (PlayerProxy.Instance.allianceID > 0)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["id"] = PlayerProxy.Instance.allianceID;
			data["from"] = 1;
			data["isUI"] = isUI;
			GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", data, "popbigwindow");
		}
		else
		{
			GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
		}
	}

	/// <summary>
	/// Rounds down, ignoring float noise just below a whole number.
	/// </summary>
	public static int floorToInt(float value)
	{
		return (int)Math.Floor(value + 0.0001);
	}

	/// <summary>
	/// Gold worth of an amount of a resource ("Food", "Wood", "Stone", "Ore", "Silver") or of
	/// seconds ("Time"), from GDS_time_reso_begold: the rows of that NAME are points (COUNT,
	/// BEGOLD) of a line starting at (0, 0), read between the two points around the amount and
	/// continued past the last point with the last segment's slope.
	/// </summary>
	public static float res2Gold(string name, int amount)
	{
		GDSManager gds = GDSManager.Instance;
		if (amount <= 0 || gds == null || gds.timeResGoldGDS == null)
		{
			return 0f;
		}
		List<TimeResGoldGDS> rows = gds.timeResGoldGDS.FindAll(r => r.NAME == name && r.COUNT > 0);
		rows.Sort((a, b) => a.COUNT.CompareTo(b.COUNT));
		float x0 = 0f, y0 = 0f;
		for (int i = 0; i < rows.Count; i++)
		{
			float x1 = rows[i].COUNT, y1 = rows[i].BEGOLD;
			if (amount <= x1 || i == rows.Count - 1)
			{
				return y0 + (y1 - y0) * (amount - x0) / (x1 - x0);
			}
			x0 = x1;
			y0 = y1;
		}
		return 0f;
	}

	/// <summary>
	/// Applies the gold discount of the "Gold" row of GDS_time_reso_begold (BEGOLD gold paid per
	/// COUNT gold of price); no such row means no discount.
	/// </summary>
	public static float getDiscountGold(float gold)
	{
		GDSManager gds = GDSManager.Instance;
		TimeResGoldGDS row = gds == null || gds.timeResGoldGDS == null ? null : gds.timeResGoldGDS.Find(r => r.NAME == TimeResGoldGDS.GOLD && r.COUNT > 0);
		return row == null ? gold : gold * row.BEGOLD / row.COUNT;
	}

	public static int Time2Gold(int seconds)
	{
		return floorToInt(getDiscountGold(res2Gold(TimeResGoldGDS.TIME, seconds)));
	}

	public static int Food2Gold(int food)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.FOOD, food));
	}

	public static int Wood2Gold(int wood)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.WOOD, wood));
	}

	public static int Stone2Gold(int stone)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.STONE, stone));
	}

	public static int Ore2Gold(int ore)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.ORE, ore));
	}

	/// <summary>
	/// Map coordinates wrap around a world of the given size: -1 gives size - 1.
	/// </summary>
	public static int NormalizeIndex(int index, int size)
	{
		return (index % size + size) % size;
	}

	/// <summary>
	/// World units per virtual UI pixel under the UI root.
	/// </summary>
	public static float getChromeUIRootScale()
	{
		return root != null ? root.transform.localScale.y : 1f;
	}

	public static int screenWidth
	{
		get { return Screen.width; }
	}

	public static int screenHeight
	{
		get { return Screen.height; }
	}

	/// <summary>
	/// Maps a point seen by a scene camera to the UI root's world space (z 0).
	/// </summary>
	public static Vector3 convert3D2NGUIPosition(Vector3 position, Camera camera)
	{
		Vector3 screen = camera.WorldToScreenPoint(position);
		Camera ui = root != null ? root.GetComponentInChildren<Camera>() : UICamera.mainCamera;
		Vector3 p = ui != null ? ui.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)) : screen;
		p.z = 0f;
		return p;
	}

	public static void showServerErrorAlert(SELSAVIO.Net.ServerPacket.Error error)
	{
		if (error != null)
		{
			NetRTS.HandleSvrCode(error.error_no, error.errStr);
		}
	}

	/// <summary>
	/// { icon, name, isTexture } of a reward: an item's icon texture, or the sprite name of a
	/// resource, alliance or player reward.
	/// </summary>
	public static object[] getRewardParseData(int type, int id)
	{
		switch ((RewardTypeConstants)type)
		{
			case RewardTypeConstants.ITEM:
				ItemVO item = ItemProxy.Instance.getGdsItemVO(id);
				Texture2D texture = item == null ? null : Resources.Load<Texture2D>(item.getIcoPath());
				return new object[] { texture, ItemProxy.Instance.getItemName(id), true };
			case RewardTypeConstants.RESOURCE:
				return new object[] { ResourceSprite(id), getResourceTypeName(id), false };
			case RewardTypeConstants.ALLIANCE:
				return new object[] { "common_sliver", I18n.T("common.loyalty"), false };
			default:
				return new object[] { "ico_xp", I18n.T("common.xp"), false };
		}
	}

	public static object[] getRewardParseData(int[] reward)
	{
		return getRewardParseData(reward[0], reward[1]);
	}

	private static string ResourceSprite(int id)
	{
		return "ico_" + (id == (int)ResourceConstants.SLIVER ? "gold" : id > 0 && id < resourceNames.Length ? resourceNames[id] : "food");
	}

	public static string getResourceSpriteName(MapTypeConstants type)
	{
		return ResourceManager.Instance.GetMapResourceIco(type);
	}

	/// <summary>
	/// Localized name of resource id 1-6 (food, wood, stone, ore, silver, gold).
	/// </summary>
	public static string getResourceTypeName(int id)
	{
		return id > 0 && id < resourceNames.Length ? I18n.T("common." + resourceNames[id] + ".name") : id.ToString();
	}

	public static void collectionItems(Vector3 position, Texture texture, int count = -1)
	{
		LevelUpCollectEffect effect = CollectEffect;
		if (effect != null)
		{
			effect.collectionItems(position, texture, count);
		}
	}

	public static void collectionItems(UITexture ico)
	{
		LevelUpCollectEffect effect = CollectEffect;
		if (effect != null)
		{
			effect.collectionItems(ico);
		}
	}

	public static void collectionEquipment(UITexture ico, int quality)
	{
		LevelUpCollectEffect effect = CollectEffect;
		if (effect != null)
		{
			effect.collectionEquipment(ico, quality);
		}
	}

	public static void collectionBookMarkIco(this UISprite ico)
	{
		LevelUpCollectEffect effect = CollectEffect;
		if (effect != null)
		{
			effect.collectionBookMarkIco(ico);
		}
	}

	private static LevelUpCollectEffect CollectEffect
	{
		get { return MainGame.Instance != null && MainGame.Instance.chrome != null ? MainGame.Instance.chrome.collectItemEffect : null; }
	}

	/// <summary>
	/// Animates a busy button caption: ".", "..", "...", then again ".".
	/// </summary>
	public static void updateDoingText(UILabel label)
	{
		string text = label.text;
		label.text = text.Length > 0 && text.Length < 3 && text.Trim('.').Length == 0 ? text + "." : ".";
	}

	public static void resetDoingText(UILabel label, string text, float localX)
	{
		label.text = text;
		Vector3 p = label.transform.localPosition;
		label.transform.localPosition = new Vector3(localX, p.y, p.z);
	}

	/// <summary>
	/// Rounds up at the given number of decimals: (1.231, 2) gives 1.24.
	/// </summary>
	public static float CeilingAfterPoint(float value, int digits)
	{
		decimal scale = (decimal)Math.Pow(10, digits);
		return (float)(Math.Ceiling((decimal)value * scale) / scale);
	}

	public static float Decimal(float value, int digits)
	{
		return (float)Math.Round((decimal)value, digits);
	}

	public static string Md5Sum(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public static int UnixTimeStamp()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// True while a maintenance window ending at the given time is still running.
	/// </summary>
	public static bool isMaintance(int endTime)
	{
		return endTime > Settings.ServerTime;
	}

	/// <summary>
	/// True while a login ban ending at the given time is still in force.
	/// </summary>
	public static bool isForbidLogin(int endTime)
	{
		return endTime > Settings.ServerTime;
	}

	public static string formatterTimestampToLocal(int timestamp)
	{
		return timestamp.formatterTimestampToLocal();
	}

	public static string formatterTimestamp(int timestamp)
	{
		return epoch.AddSeconds(timestamp).ToLocalTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
	}

	public static string formatterTimestampUTC(int timestamp)
	{
		return epoch.AddSeconds(timestamp).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " UTC";
	}

	public static string formatterServerTime()
	{
		return epoch.AddSeconds(Settings.ServerTime).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Seconds from the server's now to the next whole minute, hour or (UTC) day.
	/// </summary>
	public static int getToNextMinuteSeconds()
	{
		return 60 - Settings.ServerTime % 60;
	}

	public static int getToNextHourSeconds()
	{
		return 3600 - Settings.ServerTime % 3600;
	}

	public static int getToNextDaySeconds()
	{
		return 86400 - Settings.ServerTime % 86400;
	}

	/// <summary>
	/// Text length with every non-ASCII character counting 2.
	/// </summary>
	public static int GetLength(this string text)
	{
		int length = 0;
		foreach (char c in text ?? string.Empty)
		{
			length += c < 128 ? 1 : 2;
		}
		return length;
	}

	public static bool Is_Number_Space_Letter(string text)
	{
		return text != null && Regex.IsMatch(text, @"^[\p{L}\p{Nd} ]+$");
	}

	public static bool Is_Alphanumeric(string text)
	{
		return text != null && Regex.IsMatch(text, "^[A-Za-z0-9]+$");
	}

	public static string Base64ToString(string base64)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
		}
		catch (FormatException)
		{
			return base64;
		}
	}

	/// <summary>
	/// True when version is lower than minVersion (dotted numbers, compared part by part).
	/// </summary>
	public static bool CompareVersion(string version, string minVersion)
	{
		string[] a = version.Split('.');
		string[] b = minVersion.Split('.');
		for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
		{
			int x = 0, y = 0;
			int.TryParse(i < a.Length ? a[i] : "0", out x);
			int.TryParse(i < b.Length ? b[i] : "0", out y);
			if (x != y)
			{
				return x < y;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes emoji (characters outside the basic plane and the pictograph blocks).
	/// </summary>
	public static string FilterEmoji(this string text)
	{
		return text == null ? null : Regex.Replace(text, @"[\uD800-\uDBFF][\uDC00-\uDFFF]|[\u2600-\u27BF\uFE0F\u200D]", string.Empty);
	}

	/// <summary>
	/// The link of the first "[url=...]" tag, or an empty string.
	/// </summary>
	public static string GetUrlFromText(string text)
	{
		Match m = Regex.Match(text ?? string.Empty, @"\[url=([^\]]*)\]");
		return m.Success ? m.Groups[1].Value : string.Empty;
	}

	public static float GetGeneralDistance(Vector2 a, Vector2 b)
	{
		return Vector2.Distance(a, b);
	}

	public static string getDoubleQuotationMarks(this string text)
	{
		return "\"" + text + "\"";
	}

	/// <summary>
	/// The characters of space-separated decimal codes: "32" gives " ".
	/// </summary>
	public static string asciiToString(string codes)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string code in codes.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			sb.Append((char)int.Parse(code));
		}
		return sb.ToString();
	}
}
