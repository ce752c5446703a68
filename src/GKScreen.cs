/*
 * Screen-wide layer that holds the modal mask, the transition tween and the broadcast display; the
 * last instance to wake becomes Instance. Every frame, the mask's collider is resized to match the
 * mask sprite, so presses are caught over exactly the area drawn.
 */
using UnityEngine;
using SELSAVIO.MVC;

[Register(typeof(GKScreenMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GKScreen : MonoBehaviour {

	public UIPanel mask;
	public BoxCollider maskCollider;
	public UISprite imgMask;
	public HUDText hud;
	public Cloud cloud;
	public GameObject screen;
	public GameObject screenMask;

	public TransferImage transfer;
	public TweenAlpha transTween;
	public GKBroadcast broadCast;
	public UIRoot root;

	static GKScreen _instance;
	
	void Awake()
	{
		_instance = this;
		HideMask();
		transTween.duration = 0.3f;
		transTween.to = 0.9f;
		broadCast.Hide();
		Utils.root = root;
	}
	
	public static GKScreen Instance
	{
		get
		{
			return _instance;
		}
	}

	public void ShowMask(int depth)
	{
		mask.gameObject.SetActive(true);
		// Windows pass a depth just below their own panel, so the mask covers whatever lies behind
		// them.
		mask.depth = depth;
	}
	public void HideMask()
	{
		mask.gameObject.SetActive(false);
	}

    public void Update()
    {
        // Only x and y follow the sprite; the collider's z keeps its value.
        Vector3 boxSize = maskCollider.size;
		if ((int)boxSize.x != imgMask.width)
		{
			boxSize.x = imgMask.width;
		}
		if ((int)boxSize.y != imgMask.height)
		{
			boxSize.y = imgMask.height;
		}
		maskCollider.size = boxSize;
	}

	public void ShowTrans()
	{
		transTween.PlayForward();
	}

	public void HideTrans()
	{
		transTween.PlayReverse();
	}
}
