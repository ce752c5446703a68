using System;
using UnityEngine;
using WelveLia;

/// <summary>
/// A troop march on the world map: the line from start to end and the troop walking along it in
/// server time. currentPos/lastPos are the troop's position now and a frame ago, in map layer
/// space (the camera follows them when the player follows the march).
/// </summary>
public class MarchLine : MonoBehaviour
{
	public MarchLineVO marchline;
	public LineRenderer line;
	public Transform troop;
	public Animator animator;
	public float attackTime = 2f;

	public Vector3 currentPos;
	public Vector3 lastPos;

	private MapLayout layout;
	private Action onAttackDone;
	private float attackLeft;

	public void Create(MarchLineVO vo, MapLayout layout)
	{
		marchline = vo;
		this.layout = layout;
		line.useWorldSpace = false;
		line.SetVertexCount(2);
		line.SetPosition(0, layout.MapCoordToPixel(vo.startWorldX, vo.startWorldY));
		line.SetPosition(1, layout.MapCoordToPixel(vo.endWorldX, vo.endWorldY));
		currentPos = lastPos = Position();
		troop.localPosition = currentPos;
		setWalkingAnimation(false);
	}

	/// <summary>
	/// Where the troop is now. After a speed-up (speed_t) the march goes on from the point it had
	/// reached then (speed_x/speed_y) and arrives at end_time.
	/// </summary>
	private Vector3 Position()
	{
		MarchLineVO m = marchline;
		Vector3 start = layout.MapCoordToPixel(m.startWorldX, m.startWorldY);
		Vector3 end = layout.MapCoordToPixel(m.endWorldX, m.endWorldY);
		int now = Settings.ServerTime;
		float t;
		if (m.speed_t > m.start_time && m.speed_t < m.end_time)
		{
			Vector2 s = new Vector2(m.startWorldX, m.startWorldY);
			float total = Vector2.Distance(s, new Vector2(m.endWorldX, m.endWorldY));
			float t0 = total > 0f ? Mathf.Clamp01(Vector2.Distance(s, new Vector2(m.speedWorldX, m.speedWorldY)) / total) : 1f;
			t = t0 + (1f - t0) * (now - m.speed_t) / (m.end_time - m.speed_t);
		}
		else
		{
			t = m.duration > 0 ? (float)(now - m.start_time) / m.duration : 1f;
		}
		return Vector3.Lerp(start, end, Mathf.Clamp01(t));
	}

	void Update()
	{
		if (onAttackDone != null)
		{
			attackLeft -= Time.deltaTime;
			if (attackLeft <= 0f)
			{
				Action done = onAttackDone;
				onAttackDone = null;
				done();
			}
			return;
		}
		if (marchline == null || layout == null) return;
		lastPos = currentPos;
		currentPos = Position();
		troop.localPosition = currentPos;
	}

	/// <summary>
	/// The troop fights at the target for attackTime seconds, then onComplete runs.
	/// </summary>
	public void ShowAttack(Action onComplete, bool isCity)
	{
		troop.localPosition = currentPos = lastPos = layout.MapCoordToPixel(marchline.endWorldX, marchline.endWorldY);
		animator.Play(isCity ? "attack_city" : "attack");
		attackLeft = attackTime;
		onAttackDone = onComplete ?? delegate { };
	}

	/// <summary>
	/// Back to walking; coming away from a city the troop carries its plunder.
	/// </summary>
	public void setWalkingAnimation(bool isCity)
	{
		animator.Play(isCity ? "walk_loot" : "walk");
	}
}
