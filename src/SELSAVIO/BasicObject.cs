/*
 * Holds small scene behaviours: a sky layer that picks one weather per day and fires random
 * lightning, and a building slot that tracks its building and sends taps up the hierarchy. It also
 * holds effects that fly resource icons from wish sources to the resource bar. Messages and timers
 * use method names as strings, so renamed receivers are not caught by the compiler.
 */
using System;
using UnityEngine;
using SELSAVIO;
using WelveLia;

namespace SELSAVIO
{
	public class SkyLayer : MonoBehaviour
	{	
		public ParticleSystem snow;

		public ParticleSystem rain;

		public ParticleSystem tree;

		public GameObject electricityBoltGroup;

		public GameObject electricityMeshGroup;
		
		private ParticleSystem[] electricityBolts;
		
		private ParticleSystem[] electricityMeshs;

		private const string WEATHER_PREFS_KEY = "GKGame_Weather_Day";

		public void Awake () {
			// Every bolt and mesh particle starts inactive; playElectricity turns a random subset
			// on.
			electricityBolts = electricityBoltGroup.GetComponentsInChildren<ParticleSystem>();
			electricityMeshs = electricityMeshGroup.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem obj in electricityBolts) {
				obj.gameObject.SetActive( false );
			}
			foreach (ParticleSystem obj in electricityMeshs) {
				obj.gameObject.SetActive( false );
			}
		}

		public void playParticles()
		{
			// Cancelling first keeps repeated calls from stacking extra lightning repeats.
			if (IsInvoking ()) 
			{
				CancelInvoke();
			}

			Invoke("playWeather", 1.36f);
			InvokeRepeating("playElectricity", 3.13f, 3.03f);

		}

		public void playWeather()
		{
			int day = System.DateTime.Now.Day;
			// One pref holds the day of month of the last roll, and a second key with that day
			// appended holds the roll. A roll is reused whenever today's day of month matches the
			// stored one.
			if( PlayerPrefs.GetInt(WEATHER_PREFS_KEY, 0) != day )
			{
				// Integer Range excludes the upper bound, so the roll is 0 (snow) or 1 (rain).
				int weatherRandValue = UnityEngine.Random.Range(0,2);
				stopAll();
				if (weatherRandValue == 0)
				{
					playSnow();
				}else
				{
					playRain();
				}
				PlayerPrefs.SetInt(WEATHER_PREFS_KEY, day);
				PlayerPrefs.SetInt(WEATHER_PREFS_KEY + day, weatherRandValue);
			} else {
				int randValue = PlayerPrefs.GetInt(WEATHER_PREFS_KEY + day);
				stopAll();
				if (randValue == 0) {
					playSnow();
				} else {
					playRain();
				}
			}
		}

		public void setColor(float colorMax, Color color)
		{
			// Channels are divided by colorMax, so colorMax must be nonzero; with 255, a channel
			// of 255 becomes 1. Each system keeps its own alpha.
			snow.startColor = new Color( color.r/colorMax, color.g/colorMax, color.b/colorMax, snow.startColor.a );
			rain.startColor = new Color( color.r/colorMax, color.g/colorMax, color.b/colorMax, rain.startColor.a );
		}

		private void playElectricity()
		{
			float randValue = 0.0f;

			Vector3 resLocalPos = new Vector3 (0, 0.6f, 0);
			int length = 0;
			foreach (ParticleSystem par in electricityBolts)
			{
				randValue = UnityEngine.Random.value;
				// About 30% of bolts fire. Only fired bolts advance length, so placement, delay
				// and size follow firing order, not array order.
				if (randValue > 0.7f)
				{
					par.startDelay = 0.1f * length;
					par.transform.localRotation = Quaternion.Euler(0,45+countJC(length, 20), 0);
					resLocalPos.x = countJC(length, -0.37f);
					resLocalPos.z = countJC(length, 0.3f);
					par.transform.localPosition = resLocalPos;
					// (length+1)/2 uses integer division, so sizes run 1.8, 1.3, 1.3, 0.8, 0.8 and
					// delays 0, 0.1, 0.2 and so on.
					par.startSize = 1.8f - (length+1)/2 * 0.5f;
					par.gameObject.SetActive( true );
					length++;
				}
			}
			
			resLocalPos.y = 1.0f;
			foreach (ParticleSystem par in electricityMeshs)
			{
				randValue = UnityEngine.Random.value;
				// About half the mesh particles fire, each with a random delay and position at
				// height 1.
				if (randValue <= 0.5f)
				{
					par.startDelay = UnityEngine.Random.Range(0.0f, 0.7f);	
					resLocalPos.x = UnityEngine.Random.Range(-4.2f, 6.0f);
					resLocalPos.z = UnityEngine.Random.Range(-0.35f, 0.35f);
					par.transform.localPosition = resLocalPos;
					par.gameObject.SetActive( true );
				}
			}
		}
		private void playSnow()
		{
			snow.gameObject.SetActive( true );
		}

		private void playRain()
		{
			// noop
		}

		private void playTree()
		{
			tree.gameObject.SetActive( true );
		}

		private void stopSnow()
		{
			snow.gameObject.SetActive( false );	
		}
		
		private void stopRain()
		{
			rain.gameObject.SetActive( false );		
		}
		
		private void stopTree()
		{
			tree.gameObject.SetActive( false );
		}
		
		private void stopAll()
		{
			stopSnow();
			stopRain();
			stopTree();
		}

		private float countJC(int index, float value)
		{
			// Fans offsets to alternating sides: index 0, 1, 2, 3, 4 gives 0, -v, +v, -2v, +2v, so
			// bolt yaw runs 45, 25, 65, 5, 85.
			return (index+1)/2 * ((index % 2 == 0) ? value : -value);
		}
	}

	public class Slot : MonoBehaviour
	{
		/// <summary>
		/// One FadeInAndOut instance, created on first use, serves every slot.
		/// </summary>
		private static FadeInAndOut hitEffect;
		
		private bool isHitted = false;
		
		public int Id
		{
			// The GameObject name must be an integer string, or int.Parse throws.
			get{ return int.Parse(name); }
		}
		
		public bool Visible
		{
			get { return gameObject.activeInHierarchy; }
			set
			{
				if (gameObject.activeInHierarchy != value)
				{
					gameObject.SetActive(value);
				}
			}
		}
		
		private BaseBuilding _building;
		
		public BaseBuilding Building
		{
			get {return _building;}
		}

		public void AddBuilding(BaseBuilding element, bool resetPosition = true)
		{
			// The building is parented and recorded even when resetPosition is false.
			element.transform.parent = transform;
			if( resetPosition )
			{
				element.transform.Reset ();
				Slot slot = element.GetComponentInParent<Slot>();
				if( element.type_id == -1 )
				{
					if (slot.Id >= 100)
					{
						element.transform.localPosition = new Vector3(0,0,0);
					}
					else
					{
						element.transform.localPosition = new Vector3(0,0,0);
					}
				} else {
					if (slot.Id < 100)
					{
                        if (element.type_id == 1) {
                            element.transform.localPosition = new Vector3(0, 0, 0);
                        } else {
                            element.transform.localPosition = new Vector3(0, 0, 0);
                        }
					}
				}
			}

			_building = element;
		}

		public void RemoveBuilding()
		{
			if (transform.childCount > 0)
			{
				// Destroy is deferred to the end of the frame, so destroying children does not
				// disturb this enumeration.
				foreach (Transform child in transform)
				{
					Destroy(child.gameObject);
				}
			}
		}
		
		void LateUpdate()
		{
			// Ground slots send ClickSlot only here, after the hit effect finishes; other slots
			// already sent it in AddHitEffect.
			if (hitEffect != null && isHitted)
			{
				hitEffect.Update();
				if (isGround && hitEffect.finished())
				{
					isHitted = false;
					SendMessageUpwards("ClickSlot", Id);
				}
			}
		}

		public void AddHightLight(GameObject hitObj)
		{
			if (hitEffect == null)
				hitEffect = new FadeInAndOut();
			hitEffect.AddHightLight(hitObj, true);
		}

		public void RemoveHightLight(GameObject hitObj)
		{
			if (hitEffect == null)
				hitEffect = new FadeInAndOut();
			hitEffect.RemoveHightLight(hitObj); 
			// Clearing isHitted cancels a pending ground click.
			isHitted = false;
			this.hitObj = null;
		}

		public GameObject hitObj
		{
			get;
			private set;
		}

		public void AddHitEffect(GameObject hitObj, bool isCenter = false)
		{
			// PreClick goes out before the highlight, and DontRequireReceiver lets it pass without
			// a handler.
			SendMessageUpwards("PreClick", SendMessageOptions.DontRequireReceiver);
			if (hitEffect == null)
				hitEffect = new FadeInAndOut();
			isHitted = true;
			hitEffect.AddHightLight(hitObj, !isGround);
			this.hitObj = hitObj;

			if (!isGround)
			{
				if (isCenter)
				{
					SendMessageUpwards("ClickSlotCenter", Id);
				}
				else
				{
					SendMessageUpwards("ClickSlot", Id);
				}
			}
		}

		public bool isGround
		{
			// A slot is ground only when it has a building whose type_id is -1; an empty slot is
			// not ground.
			get { return Building != null && Building.type_id == -1; }
		}
	}

    public class TroopCollectAnimation : MonoBehaviour
    {
        public UITexture troopTex;
        public UILabel troopCount;

        public void onFinished() {
            Destroy(gameObject);
        }
    }

	public class UnlockFlag: MonoBehaviour
	{
		public int index;
		
		public void OnClick(){
			// RequireReceiver makes Unity log an error if no ancestor handles UnLockSlots.
			SendMessageUpwards("UnLockSlots", index, SendMessageOptions.RequireReceiver);
		}
	}

	public class WishingFlyEffect : MonoBehaviour
	{
		public WishingFlyIcon flyIconPrefab;
		public void collectionWish(GameObject[] arr, ResourceConstants type, int count = 1)
		{   
			GKResource sourceObj = MainGame.Instance.chrome.resource;
			Vector3 des=Vector3.zero;
			string sprName=string.Empty;
			string sfxName=string.Empty;
			bool isFly = true;
			// Each resource maps to its resource-bar icon, a sprite and a sound. SLIVER has no
			// destination, so its icons fade in place instead of flying.
			switch (type)
			{
			case ResourceConstants.FOOD:
				des = sourceObj.lblFood.transform.parent.FindChild("ico").position;
				sprName="ico_food";
				sfxName = "sfx_food";
				break;
			case ResourceConstants.WOOD:
				des = sourceObj.lblWood.transform.parent.FindChild("ico").position;
				sprName="ico_wood";
				sfxName = "sfx_wood";
				break;
			case ResourceConstants.ORE:
				des = sourceObj.lblOre.transform.parent.FindChild("ico").position;
				sprName="ico_ore";
				sfxName = "sfx_ore";
				break;
			case ResourceConstants.STONE:
				des = sourceObj.lblStone.transform.parent.FindChild("ico").position;
				sprName="ico_stone";
				sfxName = "sfx_stone";
				break;
			case ResourceConstants.SLIVER:
				sprName="ico_sliver";
				isFly = false;
				break;
			}
			SoundManager.Instance.PlaySound(sfxName);
			Play(arr, des, sprName, count, isFly);
		}
		
		private WishingFlyIcon Create()
		{
			WishingFlyIcon icon = Instantiate(flyIconPrefab) as WishingFlyIcon;
			// Clones share the prefab's parent, so they live in the same UI space.
			icon.transform.parent = flyIconPrefab.transform.parent;
			icon.transform.Reset();
			icon.gameObject.SetActive(true);
			return icon;
		}
		
		private void Play(GameObject[] arr,Vector3 des,string spriteName,int count, bool isFly) {
			
			// arr holds sources in groups of three, and each of the first count groups spawns
			// three icons. For example, 7 sources and count 5 give len 2, so six icons come from
			// arr[0] to arr[5].
			int len = arr.Length/3;
			for (int i = 0; i < count; i++) {

				if(i>=len)
					break;
				for (int j = 0; j < 3; j++) {
					WishingFlyIcon wishingFlyIcon = Create();
					wishingFlyIcon.icon.spriteName=spriteName;
					wishingFlyIcon.panel.depth=100;
					wishingFlyIcon.Move(arr[i*3+j].transform.position,des,isFly);
				}
			}
		}


	}

	public class WishingFlyIcon : MonoBehaviour
	{	
		public UIPanel panel;
		public UISprite icon;

		private Vector3 movepos;
		private Vector3 endpos;

		private bool isFly;

		public void Move(Vector3 start,Vector3 end, bool _isFly = true)
		{
			transform.position = start;
			endpos=end;
			isFly = _isFly;
			// The drop target is 50 units below the start in the parent's local space, with z set
			// to 1.
			movepos=new Vector3(transform.localPosition.x, transform.localPosition.y - 50, 1);
			VerticalMove();
		}

		private void VerticalMove(){

			GoTweenConfig tween=new GoTweenConfig();
			tween.setIterations(1);
			tween.setEaseType(GoEaseType.CircOut);
			tween.localPosition(movepos);

			// After the 0.5 second drop, the icon either flies to endpos or fades the panel alpha
			// to 0, each over 0.5 seconds, then destroys itself.
			tween.onComplete(delegate(AbstractGoTween arg) {

				if(isFly){
					PlayFly();
				}
				else{
					PlayAlpha();
				}
			});
			
			Go.to (gameObject.transform, 0.5f, tween);
		}

		private void PlayAlpha(){
			Go.to (panel, 0.5f, new GoTweenConfig()
			       .floatProp("alpha", 0, false)
			       .setEaseType(GoEaseType.Linear)
			       .setIterations(1)
			       .onComplete(delegate(AbstractGoTween arg) {
				       Destroy(gameObject);
			       }));		
		}

		private void PlayFly(){
			Go.to (gameObject.transform, 0.5f, new GoTweenConfig()
			       .setIterations (1)
			       .setEaseType (GoEaseType.CircOut)
			       .position (endpos)
			       .onComplete (delegate (AbstractGoTween arg) {
				Destroy(gameObject);
			}));		
		}
	}
}
