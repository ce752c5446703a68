/*
 * Pairs one list entry's data with the template item used to measure it. The measured size is
 * cached until the data changes.
 */
using UnityEngine;


//滚动器列表元素，用以界定模板和数据。
//Size为单条尺寸；Data为数据本身；
public class ListContent{
    public IListItem itemTemplate;
    public Vector2 mSize;
    private bool isFixedHeight;
    private object data;
    public bool updateSize=true;
    public ListContent(IListItem itemTemplate=null, object data=null, bool isFixedHeight=false)
    {
        this.itemTemplate = itemTemplate;
        this.data = data;
        this.isFixedHeight = isFixedHeight;
    }

    /// <summary>
    /// On a dirty read, variable-height entries first push their data into the shared template, so
    /// the template's Width and Height reflect this entry; fixed-height entries measure the
    /// template as it is. itemTemplate must be non-null whenever updateSize is true.
    /// </summary>
    public Vector2 Size{
        get{
            if(updateSize){
                if (!isFixedHeight)
                {
                    itemTemplate.Data = data;
                }
                mSize = new Vector2(itemTemplate.Width,itemTemplate.Height);
                updateSize = false;
            }
            return mSize;
        }
        set{
            mSize = value;
        }
    }

    public object Data
    {
        get { return data; }
        set 
        { 
            data = value;
            // Any new data marks the cached size stale, so the next Size read measures again.
            updateSize = true;
        }
    }
}
