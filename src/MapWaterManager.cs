/*
 * Keeps a 3×3 grid of water tiles around the camera by wrapping rows and columns as the view
 * reaches the grid's edge. play must run first: it caches the child transforms named 0 to 8 and
 * takes the tile size from the first one's scale. Init then centres the grid on the camera.
 * updateWaterPosition tests the grid's outer corners, then its edge midpoints, in viewport space,
 * and moves the far row or column across to the side that came into view. The array order is kept
 * in step with space, so row 0 is highest z and column 0 lowest x.
 */
using System;
using UnityEngine;

public class MapWaterManager : MonoBehaviour
{

	private int WIDTH;

	private int HEIGHT;

	[HideInInspector]
	public Camera curCamera;

	private Transform[,] waterTransforms;

	public void play()
	{
		if (this.waterTransforms == null)
		{
			this.waterTransforms = new Transform[3, 3];
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					// Child i*3+j fills row i, column j; for example child 5 goes to [1, 2]. The
					// lookup runs only once, while the array is null.
					this.waterTransforms[i, j] = base.transform.FindChild((i * 3 + j).ToString());
				}
			}
			// Scale x and z are rounded to whole units and used as the tile width and depth in
			// every later step.
			this.WIDTH = Convert.ToInt32(this.waterTransforms[0, 0].localScale.x);
			this.HEIGHT = Convert.ToInt32(this.waterTransforms[0, 0].localScale.z);
		}
	}

	public void stop()
	{
	}

	/// <summary>
	/// Needs play to have run and curCamera set; the manager is placed at the camera's x and z.
	/// </summary>
	public void Init()
	{
		Vector3 position = this.curCamera.transform.position;
		position.y = -8f;
		base.transform.position = position;
		// Lays rows from +HEIGHT down to -HEIGHT and columns from -WIDTH to +WIDTH in local space.
		// With WIDTH and HEIGHT of 100, [0, 0] lands at (-100, 100) and [2, 2] at (100, -100),
		// which puts [1, 1] under the camera.
		float x = -this.WIDTH;
		float z = this.HEIGHT;
		for (int i = 0; i < 3; i++)
		{
			x = -this.WIDTH;
			for (int j = 0; j < 3; j++)
			{
				Vector3 localPosition = this.waterTransforms[i, j].localPosition;
				localPosition.x = x;
				localPosition.z = z;
				this.waterTransforms[i, j].localPosition = localPosition;
				x += this.WIDTH;
			}
			z -= this.HEIGHT;
		}
	}

	public void Goto()
	{
		// Resets the grid around the camera's current position, dropping any earlier wrapping.
		this.Init();
	}

	public void updateWaterPosition()
	{
		Rect rect = this.curCamera.rect;
		Vector3 leftTop = this.leftTopPosition();
		Vector3 rightTop = this.rightTopPosition();
		Vector3 leftBottom = this.leftBottomPosition();
		Vector3 rightBottom = this.rightBottomPosition();
		Vector3 leftTopViewport = this.curCamera.WorldToViewportPoint(leftTop);
		// Tests run in a fixed order and only the first hit acts, so one call moves at most one
		// row and one column; a visible corner shifts both toward that corner.
		bool leftTopInView = this.isPosInRect(leftTopViewport, rect);
		if (leftTopInView)
		{
			this.bottomToTop();
			this.rightToLeft();
		}
		else
		{
			Vector3 rightTopViewport = this.curCamera.WorldToViewportPoint(rightTop);
			bool rightTopInView = this.isPosInRect(rightTopViewport, rect);
			if (rightTopInView)
			{
				this.bottomToTop();
				this.leftToRight();
			}
			else
			{
				Vector3 leftBottomViewport = this.curCamera.WorldToViewportPoint(leftBottom);
				bool leftBottomInView = this.isPosInRect(leftBottomViewport, rect);
				if (leftBottomInView)
				{
					this.topToBottom();
					this.rightToLeft();
				}
				else
				{
					Vector3 rightBottomViewport = this.curCamera.WorldToViewportPoint(rightBottom);
					bool rightBottomInView = this.isPosInRect(rightBottomViewport, rect);
					if (rightBottomInView)
					{
						this.topToBottom();
						this.leftToRight();
					}
					else
					{
						Vector3 cameraPosition = this.curCamera.transform.position;
						// With no corner visible, the midpoint of each outer edge is tried, taken
						// at the camera's x or z; if none is visible, no tile moves.
						Vector3 topEdge = new Vector3(cameraPosition.x, 0f, leftTop.z);
						Vector3 topEdgeViewport = this.curCamera.WorldToViewportPoint(topEdge);
						bool topEdgeInView = this.isPosInRect(topEdgeViewport, rect);
						if (topEdgeInView)
						{
							this.bottomToTop();
						}
						else
						{
							Vector3 leftEdge = new Vector3(leftTop.x, 0f, cameraPosition.z);
							Vector3 leftEdgeViewport = this.curCamera.WorldToViewportPoint(leftEdge);
							bool leftEdgeInView = this.isPosInRect(leftEdgeViewport, rect);
							if (leftEdgeInView)
							{
								this.rightToLeft();
							}
							else
							{
								Vector3 rightEdge = new Vector3(rightTop.x, 0f, cameraPosition.z);
								Vector3 rightEdgeViewport = this.curCamera.WorldToViewportPoint(rightEdge);
								bool rightEdgeInView = this.isPosInRect(rightEdgeViewport, rect);
								if (rightEdgeInView)
								{
									this.leftToRight();
								}
								else
								{
									Vector3 bottomEdge = new Vector3(cameraPosition.x, 0f, leftBottom.z);
									Vector3 bottomEdgeViewport = this.curCamera.WorldToViewportPoint(bottomEdge);
									bool bottomEdgeInView = this.isPosInRect(bottomEdgeViewport, rect);
									if (bottomEdgeInView)
									{
										this.topToBottom();
									}
								}
							}
						}
					}
				}
			}
		}
	}

	private Vector3 leftTopPosition()
	{
		Vector3 position = this.waterTransforms[0, 0].position;
		// Half sizes use an integer shift, so a WIDTH of 101 offsets by 50. The tile position is
		// treated as its centre, and y is set to 0 for the viewport test.
		position.x -= (this.WIDTH >> 1);
		position.y = 0f;
		position.z += (this.HEIGHT >> 1);
		return position;
	}

	private Vector3 rightTopPosition()
	{
		Vector3 position = this.waterTransforms[0, 2].position;
		position.x += (this.WIDTH >> 1);
		position.y = 0f;
		position.z += (this.HEIGHT >> 1);
		return position;
	}

	private Vector3 leftBottomPosition()
	{
		Vector3 position = this.waterTransforms[2, 0].position;
		position.x -= (this.WIDTH >> 1);
		position.y = 0f;
		position.z -= (this.HEIGHT >> 1);
		return position;
	}

	private Vector3 rightBottomPosition()
	{
		Vector3 position = this.waterTransforms[2, 2].position;
		position.x += (this.WIDTH >> 1);
		position.y = 0f;
		position.z -= (this.HEIGHT >> 1);
		return position;
	}

	private bool isPosInRect(Vector3 position, Rect rect)
	{
		// Strict comparisons mean a point exactly on the camera rect's border counts as outside;
		// the viewport depth component is ignored.
		return position.x > rect.xMin && position.x < rect.xMax && position.y > rect.yMin && position.y < rect.yMax;
	}

	/// <summary>
	/// Each column shifts down one place so the old bottom tile becomes row 0, then that tile moves
	/// up three heights. With HEIGHT 100, a tile at z -100 goes to z 200, just above the old top
	/// row at 100.
	/// </summary>
	private void bottomToTop()
	{
		Transform wrapped = this.waterTransforms[2, 0];
		this.waterTransforms[2, 0] = this.waterTransforms[1, 0];
		this.waterTransforms[1, 0] = this.waterTransforms[0, 0];
		this.waterTransforms[0, 0] = wrapped;
		Vector3 position = this.waterTransforms[0, 0].position;
		position.z += this.HEIGHT * 3;
		this.waterTransforms[0, 0].position = position;
		wrapped = this.waterTransforms[2, 1];
		this.waterTransforms[2, 1] = this.waterTransforms[1, 1];
		this.waterTransforms[1, 1] = this.waterTransforms[0, 1];
		this.waterTransforms[0, 1] = wrapped;
		position = this.waterTransforms[0, 1].position;
		position.z += this.HEIGHT * 3;
		this.waterTransforms[0, 1].position = position;
		wrapped = this.waterTransforms[2, 2];
		this.waterTransforms[2, 2] = this.waterTransforms[1, 2];
		this.waterTransforms[1, 2] = this.waterTransforms[0, 2];
		this.waterTransforms[0, 2] = wrapped;
		position = this.waterTransforms[0, 2].position;
		position.z += this.HEIGHT * 3;
		this.waterTransforms[0, 2].position = position;
	}

	/// <summary>
	/// Mirror of bottomToTop: the old top tile of each column becomes row 2 and moves down three
	/// heights.
	/// </summary>
	private void topToBottom()
	{
		Transform wrapped = this.waterTransforms[0, 0];
		this.waterTransforms[0, 0] = this.waterTransforms[1, 0];
		this.waterTransforms[1, 0] = this.waterTransforms[2, 0];
		this.waterTransforms[2, 0] = wrapped;
		Vector3 position = this.waterTransforms[2, 0].position;
		position.z -= this.HEIGHT * 3;
		this.waterTransforms[2, 0].position = position;
		wrapped = this.waterTransforms[0, 1];
		this.waterTransforms[0, 1] = this.waterTransforms[1, 1];
		this.waterTransforms[1, 1] = this.waterTransforms[2, 1];
		this.waterTransforms[2, 1] = wrapped;
		position = this.waterTransforms[2, 1].position;
		position.z -= this.HEIGHT * 3;
		this.waterTransforms[2, 1].position = position;
		wrapped = this.waterTransforms[0, 2];
		this.waterTransforms[0, 2] = this.waterTransforms[1, 2];
		this.waterTransforms[1, 2] = this.waterTransforms[2, 2];
		this.waterTransforms[2, 2] = wrapped;
		position = this.waterTransforms[2, 2].position;
		position.z -= this.HEIGHT * 3;
		this.waterTransforms[2, 2].position = position;
	}

	/// <summary>
	/// The rightmost tile of each row becomes column 0 and moves left three widths, keeping column
	/// 0 the lowest x.
	/// </summary>
	private void rightToLeft()
	{
		Transform wrapped = this.waterTransforms[0, 2];
		this.waterTransforms[0, 2] = this.waterTransforms[0, 1];
		this.waterTransforms[0, 1] = this.waterTransforms[0, 0];
		this.waterTransforms[0, 0] = wrapped;
		Vector3 position = this.waterTransforms[0, 0].position;
		position.x -= this.WIDTH * 3;
		this.waterTransforms[0, 0].position = position;
		wrapped = this.waterTransforms[1, 2];
		this.waterTransforms[1, 2] = this.waterTransforms[1, 1];
		this.waterTransforms[1, 1] = this.waterTransforms[1, 0];
		this.waterTransforms[1, 0] = wrapped;
		position = this.waterTransforms[1, 0].position;
		position.x -= this.WIDTH * 3;
		this.waterTransforms[1, 0].position = position;
		wrapped = this.waterTransforms[2, 2];
		this.waterTransforms[2, 2] = this.waterTransforms[2, 1];
		this.waterTransforms[2, 1] = this.waterTransforms[2, 0];
		this.waterTransforms[2, 0] = wrapped;
		position = this.waterTransforms[2, 0].position;
		position.x -= this.WIDTH * 3;
		this.waterTransforms[2, 0].position = position;
	}

	/// <summary>
	/// The leftmost tile of each row becomes column 2 and moves right three widths.
	/// </summary>
	private void leftToRight()
	{
		Transform wrapped = this.waterTransforms[0, 0];
		this.waterTransforms[0, 0] = this.waterTransforms[0, 1];
		this.waterTransforms[0, 1] = this.waterTransforms[0, 2];
		this.waterTransforms[0, 2] = wrapped;
		Vector3 position = this.waterTransforms[0, 2].position;
		position.x += this.WIDTH * 3;
		this.waterTransforms[0, 2].position = position;
		wrapped = this.waterTransforms[1, 0];
		this.waterTransforms[1, 0] = this.waterTransforms[1, 1];
		this.waterTransforms[1, 1] = this.waterTransforms[1, 2];
		this.waterTransforms[1, 2] = wrapped;
		position = this.waterTransforms[1, 2].position;
		position.x += this.WIDTH * 3;
		this.waterTransforms[1, 2].position = position;
		wrapped = this.waterTransforms[2, 0];
		this.waterTransforms[2, 0] = this.waterTransforms[2, 1];
		this.waterTransforms[2, 1] = this.waterTransforms[2, 2];
		this.waterTransforms[2, 2] = wrapped;
		position = this.waterTransforms[2, 2].position;
		position.x += this.WIDTH * 3;
		this.waterTransforms[2, 2].position = position;
	}
}
