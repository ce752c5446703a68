/*
 * Shows the sprites for a castle level. Awake maps levels 1 to 30 to their inspector sprite
 * arrays, and ShowLevel clamps the level into that range and activates every sprite in the chosen
 * array. It only turns sprites on, so sprites of other levels keep whatever state they had.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUICastleSlot : MonoBehaviour {

    public UI2DSprite[] level1;
    public UI2DSprite[] level2;
    public UI2DSprite[] level3;
    public UI2DSprite[] level4;
    public UI2DSprite[] level5;
    public UI2DSprite[] level6;
    public UI2DSprite[] level7;
    public UI2DSprite[] level8;
    public UI2DSprite[] level9;
    public UI2DSprite[] level10;
    public UI2DSprite[] level11;
    public UI2DSprite[] level12;
    public UI2DSprite[] level13;
    public UI2DSprite[] level14;
    public UI2DSprite[] level15;
    public UI2DSprite[] level16;
    public UI2DSprite[] level17;
    public UI2DSprite[] level18;
    public UI2DSprite[] level19;
    public UI2DSprite[] level20;
    public UI2DSprite[] level21;
    public UI2DSprite[] level22;
    public UI2DSprite[] level23;
    public UI2DSprite[] level24;
    public UI2DSprite[] level25;
    public UI2DSprite[] level26;
    public UI2DSprite[] level27;
    public UI2DSprite[] level28;
    public UI2DSprite[] level29;
    public UI2DSprite[] level30;

    /// <summary>
    /// Filled in Awake and null until then.
    /// </summary>
    private Dictionary<int, UI2DSprite[]> dic;

    void Awake()
    {
        // Keys 1 to 30 match the field numbers, and ShowLevel relies on every key in that range
        // existing.
        dic = new Dictionary<int, UI2DSprite[]>() {
            {1,level1},
        {2,level2},
        {3,level3},
        {4,level4 },
        {5,level5},
        {6,level6},
        {7,level7},
        {8,level8 },
        {9,level9},
        {10,level10},
        {11,level11},
        {12,level12 },
        {13,level13},
        {14,level14},
        {15,level15},
        {16,level16 },
        {17,level17},
        {18,level18},
        {19,level19},
        {20,level20 },
        {21,level21},
        {22,level22},
        {23,level23},
        {24,level24 },
        {25,level25},
        {26,level26},
        {27,level27},
        {28,level28 },
        {29,level29},
        {30,level30},
        };
    }

    public void ShowLevel(int level)
    {
        // Before Awake runs, the call is ignored rather than failing.
        if (null == dic)
        {
            return;
        }
        // Example: level 0 shows level 1's sprites and level 45 shows level 30's, so the lookup
        // never misses a key.
        var l = Mathf.Clamp(level, 1, 30);
        var select = dic[l];
        foreach (var item in select)
        {
            item.gameObject.SetActive(true);
        }
    }
}
