/*
 * Pans and pinch-zooms an orthographic camera from touches. One finger drags, unless it started on
 * a CollectionFlag collider, which opens it instead. Two fingers zoom around their midpoint. After
 * release the pan coasts with friction, and the zoom tweens back inside 85% of maxZoom and 115% of
 * minZoom. LateUpdate clamps position to bounds recalculated whenever the size changes.
 */
using UnityEngine;
using System;


public class TouchCamera : MonoBehaviour
{
    public bool useMinMaxValue = false;
    public bool isJudgeNGUI = true;
    public float mapWidth = 1f;
    public float mapHeight = 1f;
	public float pixelPerUnit = (1f/50f);
	public float minZoomOffset = 6f;			//minZoomOffset与normal相差值
	/// <summary>
	/// 地图更换手指按在屏幕滑动操作初始化
	/// </summary>
	public void TouchPointInit(){
		oldTouchPositions[0] = null;
		oldTouchPositions[1] = null;
		loop = true;
		hitCollection = false;
		if (isInit) {
			zoom = true;
		}
	}

	public Material GridMaterial;
    #region Private Values
    private Vector2 oldTouchVector;
	private float oldTouchDistance;
	/// <summary>
	/// Slot 0 holds the first finger and slot 1 the second. Null means nothing recorded. A non-null
	/// slot 1 means the last frame was a pinch.
	/// </summary>
	private Vector2?[] oldTouchPositions = new Vector2?[2];

	private float minZoom = 1f;
	private float maxZoom = 20f;
	private float normalZoom = 1f;								//默认缩放

	/// <summary>
	/// Both are used as multipliers of normalZoom in Start.
	/// </summary>
	private float maxOffset = 2f;								//normal缩放与maxZoof相差值
	private float minOffset = 1f;								//normal缩放与minZoom相差值
    private float friction = 0.9f;
	private Camera _camera;
	
	private float minX;
	private float maxX;
	private float minY;
	private float maxY;
	
	private float horizontalExtent;
    private float verticalExtent;
    #endregion

	void Start () {
		_camera = GetComponent<Camera>();
		// With mapWidth 3000 this gives 3000 / 1.7787 * 0.02 * 0.5 ≈ 16.9.
		float mapRadius = mapWidth / aspect * pixelPerUnit * 0.5f;
		// With the default 1/50 this gives 7.5.
		normalZoom = 750f * pixelPerUnit * 0.5f;

		// Otherwise the range is normalZoom to min(2 × normalZoom, mapRadius), starting at 1.2 ×
		// normalZoom, for example 9.
		if (useMinMaxValue) {
			maxZoom = normalZoom;
			minZoom = normalZoom/4f;
			_camera.orthographicSize = maxZoom;
		} else {
			maxZoom = Mathf.Min (normalZoom * maxOffset, mapRadius);
			minZoom = normalZoom * minOffset;
			_camera.orthographicSize = normalZoom*1.2f;
		}

        CalculateMapBounds();
	}

    private void CalculateMapBounds()
    {
        verticalExtent = _camera.orthographicSize;
        horizontalExtent = _camera.orthographicSize * _camera.aspect;

        // Keeps view edges inside the map. With a half map of 30 and horizontalExtent 16, x stays
        // within -14..14. The Y pair clamps z.
        minX = horizontalExtent - mapWidth * pixelPerUnit / 2;
        maxX = mapWidth * pixelPerUnit / 2 - horizontalExtent;
        minY = verticalExtent - mapHeight * pixelPerUnit / 2;
        maxY = mapHeight * pixelPerUnit / 2 - verticalExtent;
    }

	public event Action<float,float> onCameraMoveHandler;
	public event Action<float> onCameraZoomHandler;

	private static bool IsNGUIActive
	{
		get
		{
			if(Input.touchCount <= 0)
				return false;
			if(UICamera.currentCamera == null)
				return false;
			
			Vector2 pos = Input.GetTouch(0).position;
			Ray ray = UICamera.currentCamera.ScreenPointToRay(pos);
			RaycastHit hit2D;
			Physics.Raycast(ray,out hit2D);
			// Only hits on layers other than 9 and 13 block the camera.
			return UICamera.Raycast(pos) && hit2D.transform != null && hit2D.transform.gameObject.layer != 9 && //房产集合UI
					hit2D.transform.gameObject.layer != 13/*建造新筑物*/;
		}

	}

    private float aspect {
		get{
			// This fixed ratio is used only for mapRadius, not the real screen.
			return 1334f/750f;
		}
	}

	// Update is called once per frame
	void Update () {
        UICamera uiCamera = UICamera.list[0];
        Collider col = GetComponent<Collider>();
		// && binds first, so the camera also skips when its collider is disabled or the UI camera
		// takes neither mouse nor touch.
		if (isJudgeNGUI && IsNGUIActive || (!col.enabled || (!uiCamera.useMouse && !uiCamera.useTouch)))
			return;
        UpdateTouch();
	}



	//世界地图中正在做拖动事件 
	public static event Action OnDrag;

	private bool loop;
	private bool zoom;
	private float speedX;
	private float speedY;
	private bool hitCollection = false;//只有在集合建筑中才有效 
	private bool isInit = false;//初始化
	private const float MaxScaleRatio = 0.85f;//最大放大倍数
	private const float MinScaleRatio = 1.15f;
	/// <summary>
	/// True after any frame where zoom was false. The snap tween therefore starts once per release:
	/// later no-touch frames see false and return early.
	/// </summary>
	private bool isRepeat = false;

    private void UpdateTouch() {
		Touch[] touches = Input.touches;
		if (touches.Length==0) {
			oldTouchPositions[0] = null;
			oldTouchPositions[1] = null;
			loop = true;
			hitCollection = false;
			if(isInit){
				zoom = true;
			}
		}
        else if (touches.Length == 1)
        {

			loop = false;
			zoom = false;
			speedX = speedY = 0;

			if(oldTouchPositions[0] == null && oldTouchPositions[1] == null){
				RaycastHit hit;
				Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 100f,1 << LayerMask.NameToLayer("InCityUI"))){
					Collider col = hit.collider;
					if( col.GetComponent<CollectionFlag>() !=null){
						hitCollection = true;
					}
				}
			}
			// OnCollection fires only while slot 0 is still null; the finger never pans.
			if(hitCollection){
				if(oldTouchPositions[0] == null){
					RaycastHit hit;
					Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray, out hit, 100f,1 << LayerMask.NameToLayer("InCityUI"))){
						Collider col = hit.collider;
						if( col.GetComponent<CollectionFlag>() !=null){
							col.GetComponent<CollectionFlag>().OnCollection();//点击集合标记打开集合界面
						}
					}
				}
				oldTouchPositions[0] = touches[0].position;
				return;
			}

			// The first one-finger frame, or one right after a pinch, only records the position,
			// so the camera doesn't jump.
			if(oldTouchPositions[0] == null || oldTouchPositions[1] != null){
				oldTouchPositions[0] = touches[0].position;
				oldTouchPositions[1] = null;
			}else{
				Vector2 newTouchPosition = touches[0].position;
				// Old minus new moves the camera against the finger. The 1.5× speed feeds inertia,
				// and a still finger leaves it at 0.
				Vector2 delta = (Vector2)oldTouchPositions[0] - newTouchPosition;
				speedX = delta.x *1.5f;
				speedY = delta.y *1.5f;
				UpdateCameraPosition(delta);
				oldTouchPositions[0] = newTouchPosition;
			}

		}
        else
        {
			if(!isInit){
				isInit = true;
			}
			if(oldTouchPositions[1] == null){//双指点击屏幕时进入
				oldTouchPositions[0] = touches[0].position;
                oldTouchPositions[1] = touches[1].position;
				oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
				oldTouchDistance = oldTouchVector.magnitude;
			}else{   
				zoom = false;
				Vector2 screen = new Vector2(_camera.pixelWidth, _camera.pixelHeight);
				Vector2[] newTouchPositions = { 
					touches[0].position,
					touches[1].position
				};
				Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
				float newTouchDistance = newTouchVector.magnitude;
				
				// The sum minus screen, times size / screen.y, is the midpoint's world offset from
				// centre. Adding the old offset and then subtracting the new one at the new size
				// keeps the world point under the fingers.
				transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0]+oldTouchPositions[1]-screen) * _camera.orthographicSize / screen.y));
				// Spreading from 100 to 200 pixels halves the size, which zooms in.
				_camera.orthographicSize *= oldTouchDistance / newTouchDistance;
				
				if(_camera.orthographicSize > maxZoom) {
					_camera.orthographicSize = maxZoom;
				}
				else if(_camera.orthographicSize < minZoom){
					_camera.orthographicSize = minZoom;
				}
                transform.position -= transform.TransformDirection((Vector3)((newTouchPositions[0] + newTouchPositions[1] - screen) * _camera.orthographicSize / screen.y));
                oldTouchPositions[0] = newTouchPositions[0];
                oldTouchPositions[1] = newTouchPositions[1];
                oldTouchVector = newTouchVector;
                oldTouchDistance = newTouchDistance;

                CalculateMapBounds();
				if(this.onCameraZoomHandler != null)
					onCameraZoomHandler(_camera.orthographicSize);

			}

		}
		Loop();
    }
	public void StopLoop()
	{
		loop = false;
		zoom = false;
		speedX = speedY = 0;
	}
	
	void Loop()
	{
		if (loop) {
			// A speed of 10 decays by 0.9 per frame and drops under 0.1 after about 44 frames.
			if (Mathf.Abs (speedX) < 0.1 && Mathf.Abs (speedY) < 0.1) {
				loop = false;
			}
			speedX *= friction;
			speedY *= friction;
			Vector3 delta = new Vector3 (speedX, speedY, 0);
			UpdateCameraPosition (delta, true);
		}

		if (zoom) {
			zoom=false;

			if(Utils.Decimal(_camera.orthographicSize,2)>Utils.Decimal(maxZoom*MaxScaleRatio,2)){
				if(!isRepeat){
					return;
				}
				iTween.ValueTo(_camera.gameObject, iTween.Hash(
					"name","CameraScale",
					"from",_camera.orthographicSize,
					"to",maxZoom*MaxScaleRatio,
					"time",0.3f,
					"easetype",iTween.EaseType.easeInCubic,
					"onupdate","tweenUpdate",
					"onupdatetarget",_camera.gameObject,
					"oncomplete","tweenFinished"
					));
			}else if(Utils.Decimal(_camera.orthographicSize,2) < Utils.Decimal(minZoom*MinScaleRatio,2)){
				if(!isRepeat){
					return;
				}
				iTween.ValueTo(_camera.gameObject, iTween.Hash(
					"name","CameraScale",
					"from",_camera.orthographicSize,
					"to",minZoom*MinScaleRatio,
					"time",0.3f,
					"easetype",iTween.EaseType.easeInCubic,
					"onupdate","tweenUpdate",
					"onupdatetarget",_camera.gameObject,
					"oncomplete","tweenFinished"
					));
			}
			isRepeat = false;
		}else{
			isRepeat = true;
			// Any frame with a touch cancels a running snap tween.
			iTween.StopByName(_camera.gameObject,"CameraScale");
		}
	}

	/// <summary>
	/// _camera is on this object, so iTween's update and complete messages reach these methods.
	/// </summary>
	public void tweenUpdate(float value){
		_camera.orthographicSize = value;
		CalculateMapBounds();
	}

	void tweenFinished(){
		CalculateMapBounds();
	}
	
	private void UpdateCameraPosition(Vector3 delta ,bool isLoop = false)
	{
		// Converts pixels to world units at 2 × size / pixelHeight per pixel.
		transform.position += transform.TransformDirection(delta * _camera.orthographicSize/_camera.pixelHeight *2);
		if(this.onCameraMoveHandler != null)
			onCameraMoveHandler(speedX,speedY);
		// Fires only for finger-driven moves, not coasting.
		if(delta != Vector3.zero && OnDrag != null && !isLoop)
			OnDrag();
	}
	
	#region Scale Limiting
    public float MaxZoom { get { return maxZoom; } }
    public float MinZoom { get { return minZoom; } }
    public float NormalZoom { get { return normalZoom; } }
	#endregion
	
	#region Camera Moving

	void LateUpdate()
	{
		// Runs after all moves and tweens each frame. Y is left unchanged.
		Vector3 v3 = _camera.transform.position;
		v3.x = Mathf.Clamp(v3.x,minX,maxX);
		v3.z = Mathf.Clamp(v3.z,minY,maxY);
		_camera.transform.position = v3;
	}
	#endregion

	void OnPostRender() {

	}

	public void Scale(float dt)
	{
		// Not clamped to minZoom or maxZoom.
		_camera.orthographicSize = dt;
		CalculateMapBounds();
	}
}
