/*
 * A collapsible section of the block-list screen that shows either blocked players or blocked
 * alliances as a grid of cells. Data arrives through setPlayerData or setAllianceData, which store
 * the list, update the count label and rebuild the grid, and onClickTitle toggles between expanded
 * and collapsed. When expanded, setGrid reuses children named by their index, destroys surplus
 * ones and clones the template for the rest; when collapsed it only hides them. It then resizes
 * the grid's collider and background, and getHeight gives the section height so a parent can stack
 * sections. A non-null PlayerList makes the section show players; otherwise it uses AllianceList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AllianceBlackRank : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel numberLabel;
	public GameObject extendClose;
	public GameObject extendOpen;
	public UIGrid grid;
	public UISprite titleSprite;
	public AllianceBlockItem allianceBlockItem;
	public UISprite gridBg;
	public UISprite gridFrame;
	public GameObject hasMemebers;

	private bool isExtend = false;
	public int allianceID { get; set; }
	private int position;
	private int count;
	private int titleWidth;
	private int titleHeight;

	public List<GKServer.ApiBlackList_player> PlayerList;
	public List<GKServer.ApiBlackList_alliance> AllianceList;

	public void Awake()
	{
		// The title's width becomes the grid collider width, and its height is the section height
		// while collapsed.
		titleWidth = titleSprite.width;
		titleHeight = titleSprite.height;

		// Cell spacing comes from the template cell's collider, so the grid cells match the item
		// size.
		Vector3 itemSize = allianceBlockItem.GetComponent<BoxCollider>().size;
		grid.cellWidth = itemSize.x;
		grid.cellHeight = itemSize.y;
	}

	public void initData()
	{
		isExtend = false;
		setExtend();
		setGrid();
	}

	public void setPlayerData(List<GKServer.ApiBlackList_player> data)
	{
		// A null list only zeroes count; the labels, the grid and any previously stored list stay
		// as they were.
		if (data == null) {
			count = 0;
			return;
		}

		PlayerList = data;
		count = data.Count;

		setNumber(count);
		setExtend();
		setGrid();
	}

	public void setAllianceData(List<GKServer.ApiBlackList_alliance> data)
	{
		if (data == null) {
			count = 0;
			return;
		}

		AllianceList = data;
		count = data.Count;

		setNumber(count);
		setExtend();
		setGrid();
	}

	public void setNumber(int count)
	{
		numberLabel.text = string.Format("({0})", count);
		hasMemebers.SetActive(count > 0);
	}

	private void setExtend()
	{
		extendClose.SetActive(!isExtend);
		extendOpen.SetActive(isExtend);
	}

	public void setGrid()
	{
		if (isExtend)
		{
			int maxChildCount = grid.transform.childCount;
			int i = 0;
			for (; i < maxChildCount; i++)
			{
				// Children are looked up by a name equal to their index, which matches the names
				// given to new cells below; a child with any other name is skipped.
				Transform childTransform = grid.transform.FindChild(i.ToString());
				if (childTransform != null)
				{
					if (i < count)
					{
						childTransform.gameObject.SetActive(true);
						if (PlayerList != null)
						{
							childTransform.GetComponent<AllianceBlockItem>().InitPlayerData(PlayerList[i]);
						}
						else
						{
							childTransform.GetComponent<AllianceBlockItem>().InitAllianceData(AllianceList[i]);
						}
					}
					else
					{
						// Surplus cells are taken out of the grid before being destroyed.
						grid.RemoveChild(childTransform);
						childTransform.gameObject.SetActive(false);
						UnityEngine.Object.Destroy(childTransform.gameObject);
					}
				}
			}
			// The loop variable carries over, so creation resumes at the first missing index: with
			// 3 children and count 5, cells "3" and "4" are created.
			if (count > maxChildCount)
			{
				for (; i < count; i++)
				{
					AllianceBlockItem item = UnityEngine.Object.Instantiate(this.allianceBlockItem) as AllianceBlockItem;
					item.gameObject.name = i.ToString();
					item.gameObject.SetActive(true);
					grid.AddChild(item.transform);
					item.initUI();
					if (PlayerList != null)
					{
						item.InitPlayerData(PlayerList[i]);
					}
					else
					{
						item.InitAllianceData(AllianceList[i]);
					}
				}
			}
		}
		else
		{
			// When collapsed, cells are hidden rather than destroyed, so expanding again reuses
			// them.
			int childCount = grid.transform.childCount;
			for (int j = 0; j < childCount; j++)
			{
				Transform childTransform = grid.transform.FindChild(j.ToString());
				if (childTransform != null)
				{
					childTransform.gameObject.SetActive(false);
				}
			}
		}
		grid.Reposition();

		// The collider spans the title width and, when expanded, the grid height, and is centred
		// so it hangs right and down from the grid origin: a width of 400 and a height of 200 give
		// a centre of (200, -100).
		BoxCollider boxCollider = grid.GetComponent<BoxCollider>();
		Vector3 gridPos = boxCollider.center;
		Vector3 gridSize = boxCollider.size;
		gridSize.x = titleWidth;
		if (isExtend)
		{
			gridSize.y = getHeight() - titleHeight;
		}
		else
		{
			gridSize.y = 0;
		}
		gridPos.x = gridSize.x * 0.5f;
		gridPos.y = -gridSize.y * 0.5f;
		boxCollider.size = gridSize;
		boxCollider.center = gridPos;
		setGridBgSize();
	}

	public void refreshData()
	{
		// This recounts from the stored list after an entry has been removed from it directly, as
		// DeleteBlackData does.
		count = getCount();
		setNumber(count);
		setExtend();
		setGrid();
	}

	public void onClickTitle()
	{
		isExtend = !isExtend;
		setExtend();
		setGrid();
	}

	public int getCount()
	{
		// PlayerList wins when both are set; if both are null, reading AllianceList.Count throws.
		return (PlayerList == null) ? AllianceList.Count : PlayerList.Count;
	}

	public float getHeight()
	{
		float height = titleHeight;
		if (isExtend && count > 0)
		{
			height += getGridHeight();
		}
		return height;
	}

	private void setGridBgSize()
	{
		if (isExtend)
		{
			int height = Convert.ToInt32(getGridHeight());
			if (height == 0)
			{
				gridBg.gameObject.SetActive(false);
				gridFrame.gameObject.SetActive(false);
			}
			else
			{
				gridBg.gameObject.SetActive(true);
				gridFrame.gameObject.SetActive(true);
				// The background width covers a full row of cells, and the frame is 6 taller than
				// the background.
				int width = Convert.ToInt32(grid.cellWidth * grid.maxPerLine);
				gridBg.width = width;
				gridBg.height = height;
				gridFrame.width = width;
				gridFrame.height = height + 6;
			}
		}
		else
		{
			gridBg.gameObject.SetActive(false);
			gridFrame.gameObject.SetActive(false);
		}
	}

	private float getGridHeight()
	{
		if (isExtend && count > 0)
		{
			// Two cells per row are assumed, so rows = (count + 1) / 2 with integer division:
			// count 5 gives 3 rows times cellHeight.
			return ((count + 1) / 2) * grid.cellHeight;
		}
		else
		{
			return 0;
		}
	}
}
