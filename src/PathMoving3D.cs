/*
 * Moves an object through points read from the children of a path object, looping or going back
 * and forth, on a tick every 0.033 seconds. Awake turns the path into node positions and
 * visibility flags and then destroys it. OnEnable starts the tick after two seconds and OnDisable
 * stops it. Each tick advances a rotation lerp and a position lerp; at each node the next target
 * is chosen and the current rotation seeds the next turn.
 */
using System;
using UnityEngine;
using SELSAVIO;
public class PathMoving3D : MonoBehaviour
{
    private const float REPEAT_DELTATIME = 0.033f;

	public enum PathMoveType
	{
		LOOP,
		PINGPANG
	}
	public GameObject path;
	public Transform moveObject;
	public PathMoveType moveType;
	public float speed = 1.0f;
	public float lookAngle = 45.0f;

	protected Vector3[] pathNodes;
	protected bool[] pathShows;
	protected int nodeIndex;
	protected bool isForward;
	
	private Quaternion resRotate;
    protected Quaternion desRotate;
    protected Vector3 resPosition;
    protected Vector3 desPosition;
	
	private float rotateTime;
	private float rotateSpeed;
	protected float moveTime;
	protected float moveSpeed;
	
	public void Awake()
	{
		int childCount = path.transform.childCount;
		pathNodes = new Vector3[childCount];
		pathShows = new bool[childCount];
		for (int i = 0; i < childCount; i++)
		{
			Transform child = path.transform.GetChild(i);
			pathNodes[i] = child.position;
			// A child whose name ends in "hide" marks a node whose incoming segment is travelled
			// with the object inactive.
			pathShows[i] = !child.gameObject.name.EndsWith("hide");
		}
		Destroy(path);
		if (childCount > 0)
		{
			moveObject.gameObject.SetActive(true);
			moveObject.position = pathNodes[0];
			
			nodeIndex = 1;
			isForward = true;
			resPosition = moveObject.position;
			desPosition = pathNodes[nodeIndex];
			resRotate = moveObject.rotation;
			desRotate = Quaternion.LookRotation(desPosition - resPosition);
			moveTime = 0;
			rotateTime = 0;
			moveSpeed = getDumpMoveSpeed( resPosition, desPosition );
			rotateSpeed = getDumpRotateSpeed();
			moveObject.gameObject.SetActive(pathShows[nodeIndex]);
		}
	}
	
	protected void updateMoving()
	{
		object temp = updateRotation();

		moveTime += moveSpeed;
		moveObject.position = Vector3.Lerp(resPosition, desPosition, moveTime);
		
		if (moveTime >= 1f)
		{
			if (moveType == PathMoveType.LOOP)
			{
				nodeIndex++;
				if (nodeIndex >= pathNodes.Length)
				{
					// Looping jumps back to node 0, so the next segment runs from node 0 to node
					// 1.
					moveObject.position = pathNodes[0];
					nodeIndex = 1;
				}
			}
			else if (moveType == PathMoveType.PINGPANG)
			{
				if (isForward)
				{
					nodeIndex++;
					if (nodeIndex >= pathNodes.Length)
					{
						// Overshooting either end turns the object around. With 4 nodes the order
						// is 0, 1, 2, 3, then 2, 1, 0, then 1 again.
						nodeIndex = pathNodes.Length - 2;
						isForward = false;
					}
				}
				else
				{
					nodeIndex--;
					if (nodeIndex < 0)
					{
						nodeIndex = 1;
						isForward = true;
					}
				}
			}
			resPosition = moveObject.position;
			desPosition = pathNodes[nodeIndex];
			moveTime = 0;
			moveSpeed = getDumpMoveSpeed( resPosition, desPosition );
			moveObject.gameObject.SetActive(pathShows[nodeIndex]);
			setRotation( temp );
		}
	}

	protected virtual object updateRotation()
	{
		rotateTime += rotateSpeed;
        Quaternion tempRotate = Quaternion.Lerp(resRotate, desRotate, rotateTime);
		moveObject.rotation = tempRotate;
		// The lookAngle tilt is added after the lerp and left out of the returned value, so it
		// does not build up across segments.
		moveObject.Rotate(lookAngle, 0, 0);
		return tempRotate;
	}

	protected virtual void setRotation(object tempRotate)
	{
		resRotate = (Quaternion)tempRotate;
		desRotate = Quaternion.LookRotation(desPosition - resPosition);
		rotateTime = 0;
		rotateSpeed = getDumpRotateSpeed();
	}

	protected float getDumpMoveSpeed(Vector3 res, Vector3 des)
	{
		// This is the per-tick share of the segment, so a segment takes distance/speed seconds.
		// For example, 3 units at speed 1 gives 0.011 per tick, about 91 ticks.
		return REPEAT_DELTATIME * speed / Vector3.Distance( res, des );
	}
	
	private float getDumpRotateSpeed()
	{
		// Turns do not depend on distance: at speed 1 a turn takes about 15 ticks, half a second.
		return REPEAT_DELTATIME * speed * 2;
	}

	public void updateColor(Color color)
	{
		setRendererColor(color, moveObject);
	}
	
	protected virtual void setRendererColor(Color color, Transform trans)
	{
		Renderer renderer = trans.GetComponent<Renderer>();
		if (renderer != null)
		{
			// Reading material gives this renderer its own material instance, so the tint leaves
			// shared materials alone.
			renderer.material.color = color;
		}
		int childCount = trans.childCount;
		for (int i = 0; i < childCount; i++)
		{
			setRendererColor(color, trans.GetChild(i));
		}
	}
	
	public void OnEnable()
	{
		if (pathNodes != null && pathNodes.Length > 0)
		{
			InvokeRepeating("updateMoving", 2.0f, REPEAT_DELTATIME);
		}
	}
	
	public void OnDisable()
	{
		if (pathNodes != null && pathNodes.Length > 0)
		{
			CancelInvoke();
		}
	}
}
