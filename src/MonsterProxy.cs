/*
 * Acts as the registered monster proxy. It builds MonsterVO values, resolves avatar resources
 * (prefabs, textures and atlas sprites) with fallbacks to the level-1 or default assets, and
 * computes hero attack streak time and bonus. It also keeps a per-avatar pool of inactive Monster
 * instances. initMonsterPoolOneByOne prewarms that pool one instance per call until
 * isInitMonsterPoolFull. loadMonsterFromPool pops or instantiates an instance, and
 * addMonsterToPool hides it for reuse or destroys it. Pool keys are avatar numbers clamped by
 * getRealAvatar, and monsterPool plus monsterPoolCount are the shared pool state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class MonsterProxy : Proxy
{
	public new const string NAME = "MonsterProxy";
	public const int ATTACK_STREAK_DURATION = 3600; // hero attack streak bonus duration in seconds

	/// <summary>
	/// Target stack size per prewarmed avatar during the initial fill.
	/// </summary>
	private const int CACHE_MIN = 2;
	/// <summary>
	/// Cap on a stack's size when monsters are returned; extra returns are destroyed.
	/// </summary>
	private const int CACHE_MAX = 6;
	/// <summary>
	/// Counts prewarm calls, not pooled objects: it drives the round-robin index and the full
	/// checks, and loading or returning monsters never changes it.
	/// </summary>
	private int monsterPoolCount = 0;

	private MonoBehaviour invoke;

    private const int AVATAR_MIN = 1;
    private const int AVATAR_MAX = 13;

    private UpdateMapNotication updateMapNoti;

	public MonsterProxy() : base(NAME){

	}

	public override void OnRegister()
	{

	}

	public override void OnRemove()
	{

	}

	public static MonsterProxy Instance {
		get {
			return (Facade.Instance.RetrieveProxy (MonsterProxy.NAME) as MonsterProxy);
		}
	}

	public MonsterVO getMonster (long id, int typeId)
	{
		return new MonsterVO (id, typeId);
	}

	public string getMonsterDesc (MonsterVO monster)
	{
		if (monster != null) {
			return monster.desc;
		}
		return "None";
	}

	public GameObject loadAvatarAnimator (int avatar)
	{
		// Missing avatar prefabs fall back to the level-1 prefab.
		GameObject monster = Resources.Load<GameObject> ("Textures/monster/avatar/monster_level_" + avatar);
		if (monster == null) {
			monster = Resources.Load<GameObject> ("Textures/monster/avatar/monster_level_" + 1);
		}
		return monster;
	}

	public void loadAvatarAnimator(int avatar, UnityEngine.Object obj, GameObject indictor, Action<GameObject> callback)
	{
		string textureName = "monster_level_" + avatar;
		NetIndicatorManager.Instance.ShowIndicator ("monster_level", new NetIndicatorVO () {
			trigger = indictor,
			POS = INDICATOR_POS.CUSTOM,
			Mask = false
		});

		Singleton<SELSAVIO.AssetBundles.Bundles>.Instance.LoadAsset (obj, textureName, typeof(GameObject), delegate(UnityEngine.Object receive) {
			// The indicator is hidden as soon as the asset arrives, before the callback runs and
			// even when no callback was given.
			NetIndicatorManager.Instance.HideIndicator("monster_level");
			if( textureName != "monster_level_" + avatar){
				return;
			}

			if(callback != null) {
				callback(receive as GameObject);
			}
		}, string.Empty, false);
	}

	public Texture2D loadAvatarTexture(int avatar)
	{
		Texture2D texture = Resources.Load<Texture2D>(getAvatarPath(avatar));
		if(texture == null)
		{
			texture = Resources.Load<Texture2D>(DefaultAvatar);
		}
		return texture;
	}

	public Texture2D loadFogTowerTexture(int level = 0)
	{
		Texture2D texture = Resources.Load<Texture2D>("Textures/Building/mapfog/fogtower_" + level);
		if(texture == null)
		{
			texture = Resources.Load<Texture2D>(DefaultTower);
		}
		return texture;
	}

	/// <summary>
	/// Maps an avatar to the atlas it is drawn from; avatars 11 and 12 have no entry, so
	/// loadAvatarSprite shows avatar 1 for them.
	/// </summary>
	Dictionary<int, string> spritesLib = new Dictionary<int, string> {
		{1, "idle_3_4_5"},
		{2, "idle_6_7"},
		{3, "idle_6_7"},
		{4, "cat_0"},
		{5, "master_1"},
		{6, "idle_3_4_5"},
		{7, "idle_0_1_2"},
		{8, "idle_0_1_2"},
		{9, "idle_3_4_5"},
		{10, "idle_0_1_2"},
		{13, "idle_8"}
	};

	/// <summary>
	/// Index of the avatar's sprite in the array returned for its atlas; for example avatar 7 uses
	/// element 20 of "idle_0_1_2".
	/// </summary>
	Dictionary<int, int> spriteIndex = new Dictionary<int, int> {
		{1, 11},
		{2, 0},
		{3, 11},
		{4, 22},
		{5, 22},
		{6, 0},
		{7, 20},
		{8, 0},
		{9, 22},
		{10, 11},
		{13, 2}
	};

	public Sprite loadAvatarSprite(int avatar)
	{
		// Out-of-range or unlisted avatars use avatar 1's sprite.
		if (avatar < AVATAR_MIN || avatar > AVATAR_MAX || !spritesLib.ContainsKey(avatar) || !spriteIndex.ContainsKey(avatar))
			avatar = AVATAR_MIN;
		Sprite[] atals = Resources.LoadAll<Sprite>("Textures/monster/atlas/"+ spritesLib[avatar]);
		return atals [spriteIndex[avatar]];
	}

	public string getAvatarPath(int avatar)
	{
		return string.Format("Textures/monster/avatar/monster_avatar_{0}", avatar);
	}

	public string DefaultIco { get { return "Textures/monster/ico/monster_ico_1"; } }
	public string DefaultImg { get { return "Textures/monster/img/monster_img_1"; } }
	public string DefaultAvatar { get { return "Textures/monster/avatar/monster_avatar_1"; } }
	public string DefaultTower { get { return "Textures/Building/mapfog/fogtower"; } }

	// hero attack streak
	public int getHeroAttackStreakLeftTime(int attackTime) {
		if (attackTime == 0) {
			return 0;
		}
		// Remaining seconds equal ATTACK_STREAK_DURATION minus the time elapsed since attackTime.
		// For example, with attackTime 1000 and server time 2000, 3600 − 1000 = 2600, and the
		// result never goes below 0. An attackTime of 0 means no streak.
		return Math.Max (ATTACK_STREAK_DURATION - Settings.ServerTime + attackTime, 0);
	}

	public int getHeroAttackStreakValue(int attackStreakLevel) {
		if (attackStreakLevel <= 0) {
			return 0;
		}
		int bonus = 0;
		try {
			// A level missing from the table, such as one above its top row, uses the last row.
			HeroAttackStreakGDS ladderGDS = GDSManager.Instance.heroAttackStreakGDS.Find(
				delegate(HeroAttackStreakGDS ladder) {
					return ladder.ATTACK_STREAK_LEVEL == attackStreakLevel;
				});
			if (ladderGDS == null) {
				ladderGDS = GDSManager.Instance.heroAttackStreakGDS[GDSManager.Instance.heroAttackStreakGDS.Count - 1];
			}
			bonus = ladderGDS.ATTACK_BONUS_RATE;
			// The raw rate is passed through the hero attack streak property modifier and floored
			// to an int.
			bonus = Mathf.FloorToInt(PropertyProxy.Instance.GetProperty1(PropertyConstants.HERO_ATTACK_STREAK, bonus));
		} catch {
			Debug.LogWarning("-----No Attack Streak Level: " + attackStreakLevel);
		}
		return bonus;
	}

	public void CheckMonsterProgress()
	{
		// The refresh is sent only while the main game exists and its map object is active. One
		// notification instance is created lazily and reused for every send.
		if(MainGame.Instance != null && MainGame.Instance.map.gameObject.activeSelf == true )
		{
			if (updateMapNoti == null)
			{
				updateMapNoti = new UpdateMapNotication("update_map_monster", (List<MapCellVO>)null);
			}
			SendNotification (updateMapNoti);
		}
	}

    //体力消耗值计算
    public int getStaminaCost(float baseValue){
        // Convert.ToInt32 rounds the modified cost to the nearest integer with ties to even,
        // unlike the floor used for the attack bonus.
        return Convert.ToInt32(
            PropertyProxy.Instance.GetProperty1(PropertyConstants.HERO_STAMINA_COST, baseValue));
    }

    public bool isFogTower(int typeID){
        // A throwaway MonsterVO with id 0 is built only to read the type that belongs to typeID.
        int type = MonsterProxy.Instance.getMonster (0, typeID).type;
        return type == (int)MonsterType.FOG_TOWER;
    }

    /// <summary>
    /// Avatars prewarmed by the initial fill. With CACHE_MIN 2 that fill takes 10 calls, and
    /// isMonsterPoolFull needs 30.
    /// </summary>
    private int[] monsterTypes = new int[]{ 3, 4, 9, 10, 13 };
    private Dictionary<int, Stack<Monster>> monsterPool = new Dictionary<int,Stack<Monster>> ();

    public bool isInitMonsterPoolFull(){
        return monsterPoolCount >= monsterTypes.Length * CACHE_MIN;
    }

    public bool isMonsterPoolFull(){
        return monsterPoolCount >= monsterTypes.Length * CACHE_MAX;
    }

    public void initMonsterPoolOneByOne(){
        // Round-robin over monsterTypes: calls 0–4 create the first instance of each type, and
        // calls 5–9 the second. Once a stack holds CACHE_MIN, a call only advances the counter.
        int index = monsterPoolCount % monsterTypes.Length;
        int avatar = monsterTypes [index];
        if (monsterPool.ContainsKey (avatar)) {
            Stack<Monster> monsterStack = monsterPool [avatar];
            if (monsterStack.Count < CACHE_MIN) {
                Monster monster = InstantiateMonster (avatar);
                monster.gameObject.SetActive (false);
                monsterStack.Push (monster);
            }
        } else {
            Stack<Monster> monsterStack = new Stack<Monster>();
            Monster monster = InstantiateMonster (avatar);
            monster.gameObject.SetActive (false);
            monsterStack.Push (monster);
            monsterPool.Add (avatar, monsterStack);
        }
        monsterPoolCount++;
    }
        
	public void addMonsterToPool(int avatar, Monster monster){
        int realAvatar = getRealAvatar (avatar);
        // When destroy is true the monster has been pushed into the pool; when false the stack was
        // already at CACHE_MAX and the object is destroyed.
        bool destroy = false;
        if (monsterPool.ContainsKey (realAvatar)) {
            Stack<Monster> monsterStack = monsterPool [realAvatar];
            if (monsterStack.Count < CACHE_MAX)
            {
                monsterStack.Push(monster);
                destroy = true;
            }
		} else {
			Stack<Monster> monsterStack = new Stack<Monster>();
			monsterStack.Push(monster);
			monsterPool.Add(realAvatar, monsterStack);
            destroy = true;
		}
        if (destroy) {
            // Detaching keeps the pooled object alive if its former parent is destroyed.
            monster.transform.parent = null;
            monster.gameObject.SetActive (false);
        } else {
            UnityEngine.Object.Destroy (monster.gameObject);
        }
	}

    public Monster loadMonsterFromPool(int avatar, Transform parent)
	{
        Monster monster = loadMonsterFromPool (avatar);
        // Reparents the monster and resets its local position, rotation and scale so it sits at
        // the parent's origin.
        setMonsterTransform (monster.transform, parent);
		return monster;
	}

    public Monster loadMonsterFromPool(int avatar)
    {
        int realAvatar = getRealAvatar (avatar);
        Monster monster = null;
        bool load = false;
        if (monsterPool.ContainsKey (realAvatar)) {
            Stack<Monster> monsterStack = monsterPool [realAvatar];
            if (monsterStack != null && monsterStack.Count > 0) {
                monster = monsterStack.Pop ();
                monster.gameObject.SetActive (true);
                load = true;
            }
        }
        if (!load) {
            // An empty or missing stack never fails; a fresh instance is created instead.
            monster = InstantiateMonster (realAvatar);
        }
        return monster;
    }

    private Monster InstantiateMonster(int avatar){
        // Goes through the synchronous loader, so unknown avatars get the level-1 prefab.
        GameObject prefab = MonsterProxy.Instance.loadAvatarAnimator (avatar);
        prefab = UnityEngine.Object.Instantiate (prefab) as GameObject;
        Monster monster = prefab.GetComponent<Monster> ();
        return monster;
    }

    public void setMonsterTransform(Transform obj, Transform parent){
        obj.parent = parent;
        obj.localPosition = Vector3.zero;
        obj.localRotation = Quaternion.identity;
        obj.localScale = Vector3.one;
    }

    /// <summary>
    /// Clamps into AVATAR_MIN..AVATAR_MAX; for example 0 becomes 1 and 20 becomes 13. Values inside
    /// the range pass through unchanged, even those without sprite entries.
    /// </summary>
    public int getRealAvatar(int avatar){
        int realAvatar = avatar;
        if (avatar < AVATAR_MIN) {
            realAvatar = AVATAR_MIN;
        } else if(avatar > AVATAR_MAX){
            realAvatar = AVATAR_MAX;
        }
        return realAvatar;
    }

	public bool isMapMerchant(int typeID){
		// Uses the same throwaway-VO lookup as isFogTower, compared against the merchant type.
		int type = MonsterProxy.Instance.getMonster (0, typeID).type;
		return type == (int)MonsterType.MERCHANT;
	}
}
