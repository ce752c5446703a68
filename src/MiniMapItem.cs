/*
 * One mini map block that shows flag markers. ShowTower places a marker at twice the local point
 * with y negated. It uses the template tile for the first point and a clone for each new point, so
 * a repeated point just moves its existing marker.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MiniMapItem : MonoBehaviour
{
    public UISprite[] roads;
    public UISprite[] sprites;
    public GameObject tiles;
    public UITexture tile;
    public int tileWidth = 160;
    public int tileHeight = 160;
    private Dictionary<string, UITexture> tileLib = new Dictionary<string, UITexture>();

    public void Awake()
    {
        sprites[0].gameObject.SetActive(false);
        tile.gameObject.SetActive(false);
        tile.pivot = UIWidget.Pivot.Center;
    }

    public void ShowTower(int x, int y)
    {
        UITexture userLayerPoint = null;
        if (tileLib.Count == 0)
        {
            tile.gameObject.SetActive(true);
            tile.mainTexture = Resources.Load<Texture2D>("Textures/Map/flag");
            tile.transform.localScale = new Vector3(2, 2, 2);
            // Markers are keyed by x_y. Point (10,15) gets key 10_15 and position (20,-30,0).
            tileLib.Add(x + "_" + y, tile);
            userLayerPoint = tile;
        }
        else if (tileLib.ContainsKey(x + "_" + y))
        {
            userLayerPoint = tileLib[x + "_" + y];
        }
        else
        {
            // This branch is reached only after the template was shown and given its texture, so
            // the clone starts with both.
            userLayerPoint = GameObject.Instantiate(tile);
            userLayerPoint.transform.parent = tiles.transform.parent;
            userLayerPoint.transform.localScale = new Vector3(2, 2, 2);
            tileLib.Add(x + "_" + y, userLayerPoint);
        }
        userLayerPoint.transform.localPosition = new Vector3(x * 2, -y * 2, 0);
    }

    public void Show()
    {
        sprites[0].gameObject.SetActive(true);
        sprites[0].color = Color.red;
    }
}
