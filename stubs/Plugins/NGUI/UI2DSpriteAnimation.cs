// Stand-in for NGUI's UI2DSpriteAnimation: steps a UI2DSprite (or SpriteRenderer) through its frames in game time.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
	public int framerate = 20;
	public bool ignoreTimeScale = true;
	public bool loop = true;
	public Sprite[] frames = new Sprite[0];

	int mIndex;
	float mUpdate;
	bool mPlaying = true;

	public bool isPlaying { get { return enabled && mPlaying; } }
	public int framesPerSecond { get { return framerate; } set { framerate = value; } }

	public void Play() { mPlaying = true; enabled = true; }
	public void Pause() { mPlaying = false; }
	public void ResetToBeginning() { mIndex = 0; mUpdate = 0f; Show(); }

	void Start() { Show(); }

	void Update()
	{
		// In this stub a framerate of zero or below stops the stepping. NGUI's UI2DSpriteAnimation
		// plays a negative framerate backwards.
		if (!mPlaying || frames == null || frames.Length < 2 || framerate <= 0) return;
		mUpdate += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float step = 1f / framerate;
		while (mUpdate >= step)
		{
			mUpdate -= step;
			if (++mIndex >= frames.Length)
			{
				if (!loop) { mIndex = frames.Length - 1; mPlaying = false; break; }
				mIndex = 0;
			}
		}
		Show();
	}

	void Show()
	{
		if (frames == null || frames.Length == 0) return;
		UI2DSprite ui = GetComponent<UI2DSprite>();
		if (ui != null) { ui.sprite2D = frames[mIndex]; return; }
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) sr.sprite = frames[mIndex];
	}
}
