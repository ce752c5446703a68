using UnityEngine;

/// <summary>
/// Base list row that records its index when data is set and, unless overridden, reports a random
/// size fixed on first read: width 300 to 399, height 50 to 99.
/// </summary>
public class BaseListItem : MonoBehaviour
{
	public int itemIndex = -1;

	private 	int		_width = -1;
	private 	int		_height = -1;

	public virtual void OnStopedList ()
	{
		//no-ops
	}

	public virtual void OnSetItemData (int index ,object obj)
	{
		itemIndex = index;
	}

	public virtual int Width
	{
		get{
			if (_width == -1) {
				_width = Random.Range (300, 400);
			}
			return _width;
		}
	}
	
	public virtual int Height
	{
		get{
			if (_height == -1) {
				_height = Random.Range (50, 100);
			}
			return _height;
		}
	}
	
}
