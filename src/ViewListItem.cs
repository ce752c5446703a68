/*
 * Base MonoBehaviour form of IListItem for list rows. It stores the data, index, owning list view
 * and ListContent, and maps Position and Visible onto the transform and the active state. Width
 * and Height measure NGUI widget bounds each time they are read, so a ListContent measuring
 * through this item gets the size of whatever the row shows at that moment. The other virtual
 * members are empty or return defaults, for subclasses to fill in checking, handlers, edit mode
 * and swipe menus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ViewListItem :  MonoBehaviour,IListItem{
    /// <summary>
    /// A nested type, separate from the top-level ItemEventArgs of the same shape; checkHandler and
    /// SetHandlers use this one.
    /// </summary>
    public class ItemEventArgs : EventArgs{
        public object body;
        public int quantity=1;
        public ItemEventArgs(object obj,int quantity=1){
            body = obj;
            this.quantity = quantity;
        }
    }

    public event EventHandler<ItemEventArgs> checkHandler;

    public ListContent listContent{
        set; get;
    }

    protected object data;
    protected int itemIndex;
    private GKListView listView;

    /// <summary>
    /// Returned by Type; subclasses override Type to report their own name.
    /// </summary>
    public static string TypeName = "ViewListItem";

	public GKListView ListView
	{
		get { return listView; }
		set { listView = value; }
	}
    
    public virtual string Type{
        get{
            return TypeName;
        }
    }
    
    /// <summary>
    /// ListContent assigns Data to a template and then reads Width and Height, so an override that
    /// refreshes the visuals here makes that measurement follow the data.
    /// </summary>
    public virtual object Data{
        get{
            return data;
        }
        set{
            data = value;
        }
    }
    
    public virtual int ItemIndex{
        get{
            return itemIndex;
        }
        set{
            itemIndex = value;
        }
    }
    
    public virtual Vector3 Position{
        get{
            return transform.localPosition;
        }
        set{
            transform.localPosition = value;
        }
    }

    public virtual void OnCheck(bool isChecked)
    {

    }
    
    /// <summary>
    /// Reads activeInHierarchy, so it stays false after setting true if a parent is inactive.
    /// </summary>
    public virtual bool Visible{
        get{
            return gameObject.activeInHierarchy;
        }
        set{
            gameObject.SetActive(value);
        }
    }
    
    public virtual bool IsChecked()
    {
        return false;
    }
    
    public virtual void SetHandlers(Dictionary<string, EventHandler<ItemEventArgs>> handlers){
        
    }
    
    public virtual float Width{
        get{
            // Bounds of all widgets under this item, relative to its own transform, recomputed on
            // every read.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform,this.gameObject.transform);
            return bounds.size.x;
        }
    }
    
    public virtual float Height{
        get{
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform,this.gameObject.transform);
            return bounds.size.y;
        }
    }
    
    public virtual void UpdateContent(){
        
    }

    public virtual void EnterEditMod(bool needAnimation=true)
    {
        
    }

    public virtual void QuitEditMod(bool needAnimation=true)
    {

    }

    public virtual void initUI()
    {

    }

    public virtual void DragSwipMenu(Vector2 delta)
    {

    }

    /// <summary>
    /// False by default, so DragSwipMenu is meant for subclasses that return true here.
    /// </summary>
    public virtual bool UseSwipeMenu
    {
        get { return false; }
    }
}
