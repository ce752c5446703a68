/*
 * Swaps a MeshRenderer's main texture through a numbered image sequence loaded from Resources.
 * Update counts a timer down, steps a 1-based frame index, and either wraps to 1 or ping-pongs,
 * using up loopCnt at each end.
 */
using UnityEngine;

// 2D动画类//
public class Animation2D : MonoBehaviour {
		public string imgName;
		bool isOver = false;
		
		float time;								// 计时
		public float frameRate = 15;				// 帧率
		public int frameCnt = 8;					// 帧数
		public bool backward = true;				// 倒播
		public int loopCnt = -1;					// 循环次数，-1表示一直循环
		private int curFrameIndex = 1;
		private int delta = 1;

		void Start () {
			LoadAnimation (imgName, curFrameIndex);
		}
	
		// Update is called once per frame
		void Update () {
			if (isOver)
				return;
			time -= Time.deltaTime;
			if (time < 0) {
				curFrameIndex += delta;
				// With frameCnt 8 and backward on, frames run 1..8, 7..1, 2..8; each turnaround
				// spends one loop, and loopCnt 0 stops at the next.
				if (curFrameIndex > frameCnt) {
					if (!backward)
					{
						curFrameIndex = 1;
						delta = 1;
				}
				else
				{
					delta = -1;
						curFrameIndex = frameCnt > 1 ? frameCnt - 1 : 1;
				}
					if (loopCnt == 0)
					isOver = true;
					else if (loopCnt > 0)
					loopCnt--;
				}
				else if (curFrameIndex < 1 && backward)
				{
					delta = 1;
						  curFrameIndex = frameCnt > 1 ? 2 : 1;
					if (loopCnt == 0)
						isOver = true;
					else if (loopCnt > 0)
						loopCnt--;
			}
			// Adding to the leftover time keeps steps 1/frameRate apart; time starts at 0, so the
			// first Update already shows frame 2.
			time += 1 / frameRate;
				LoadAnimation(imgName, curFrameIndex);
		}
		}

		void LoadAnimation(string imageName, int frameIndex) {
			Texture2D tex = Resources.Load ("Textures/City/Animation/" + imageName + frameIndex) as Texture2D;
			GetComponent<MeshRenderer> ().material.mainTexture = tex;
		}

	void Restart()
	{
		isOver = false;
		curFrameIndex = 1;
		time = 0f;
	}

	bool IsEnd()
	{
		return isOver;
	}
}
