/*
 * Abstract base for map cell visuals. Show stores vo and moveState, then runs Layout and then
 * Display. Layout resets the tile rotation, copies the tile's scale and position into fields, lets
 * LayoutWithMove edit them, and writes them back. Display runs DisplayName, then DisplayPath, then
 * DisplayTexture, so each subclass must set tilePath in DisplayPath before DisplayTexture reads
 * it. Materials are cached in a static dictionary keyed by path, shared by every instance of every
 * subclass.
 */
using UnityEngine;
using System.Collections.Generic;
using WelveLia;

public abstract class MapRenderObj : MonoBehaviour, IMapBaseObj,IMoveObj
{
    /// <summary>
    /// tile资料
    /// </summary>
    public MeshRenderer tile;
    /// <summary>
    /// 地图坐标
    /// </summary>
    public MapCoord coord;

    public const string SHADER_NAME = "Mobile/Transparent/Vertex Color";

    /// <summary>
    /// 地图默认贴图资料
    /// </summary>
    protected MapCellVO vo;

    protected string tilePath;

    /// <summary>
    /// Holds the value passed to Show, −1 by default. LayoutWithMove overrides keep the tile's
    /// current z when it is 1.
    /// </summary>
    protected int moveState;

    /// <summary>
    /// Working copies that are only meaningful during Layout. They are copied from the tile, edited
    /// by LayoutWithMove, and written back.
    /// </summary>
    protected Vector3 scale;
    protected Vector3 pos;

    /// <summary>
    /// The first tile to use a path creates its material. Every later tile with that path gets the
    /// same Material object.
    /// </summary>
    protected static Dictionary<string, Material> materialLib = new Dictionary<string, Material>();

    protected MapRenderObj()
    {
    }


    /// <summary>
    /// 显示对象
    /// </summary>
    public virtual void Show(MapCellVO vo, int moveState = -1)
    {
        gameObject.SetActive(true);
        this.moveState = moveState;
        this.vo = vo;
        //Layout\LayoutWithMove
        Layout();

        //DisplayName\DisplayPath\DisplayTexture
        Display();
    }

    protected virtual void Layout()
    {
        tile.transform.localRotation = Quaternion.Euler(Vector3.zero);
        scale = tile.transform.localScale;
        pos = tile.transform.localPosition;
        LayoutWithMove();
        tile.transform.localScale = scale;
        tile.transform.localPosition = pos;
    }
    protected virtual void LayoutWithMove()
    { }

    protected virtual void Display()
    {
        DisplayName();
        DisplayPath();
        DisplayTexture();
    }

    protected virtual void DisplayName()
    {
        tile.name = vo.type + "";
    }


    protected abstract void DisplayPath();


    protected virtual void DisplayTexture()
    {
        // tilePath must not be null here, because Dictionary rejects null keys.
        if (materialLib.ContainsKey(this.tilePath))
        {
            tile.material = materialLib[this.tilePath];
        }

        else
        {
            Material material = new Material(Shader.Find(SHADER_NAME));

            MapTypeConstants mapType = MapProxy.Instance.getMapTypeConstantsbyPath(tilePath);
            // Paths that MapProxy maps to RESIDE, WOOD, FOOD, STONE or ORE have their material set
            // up by MapProxy. Any other path loads its texture from Resources.
            if (mapType == MapTypeConstants.RESIDE || mapType == MapTypeConstants.WOOD || mapType == MapTypeConstants.FOOD
                   || mapType == MapTypeConstants.STONE || mapType == MapTypeConstants.ORE)
            {
                MapProxy.Instance.setMapResMaterial(material, mapType);
            }
            else
            {
                material.mainTexture = Resources.Load<Texture2D>(this.tilePath);
            }
            tile.material = material;
            materialLib.Add(this.tilePath, material);
        }

    }

    public virtual void UpdateColor(Color color)
    {
        tile.material.color = color;
    }

    /// <summary>
    /// 取消选中物件
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }


    public virtual void Move(int state, float time = .3f, float height = 10)
    {
        //moveType:0上移，1下移,2默认不移动
        Vector3 pos = tile.transform.localPosition;
        // State 1 adds height to the tile's z and state 0 subtracts it. Other values do nothing,
        // and repeated calls add up.
        if (state == 1)
        {
            tile.transform.localPosition = new Vector3(pos.x, pos.y, pos.z + height);
        }
        else if (state == 0)
        {
            tile.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - height);
        }

    }
}
