using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a lookup of 6-bit masks and, on each left mouse press, passes the screen-space mouse
/// position to PutTile.
/// </summary>
public class HexTest : MonoBehaviour
{

    /// <summary>
    /// Each listed key maps to the smallest value among its rotations within 6 bits, so the
    /// rotations of a listed pattern share one value. Example: 33 is 100001; shifting it left by
    /// one with wraparound gives 000011, which is 3, so both 33 and 3 map to 3. Patterns with fewer
    /// distinct rotations, such as 9, 18 and 36, form groups of three.
    /// </summary>
    public Dictionary<int, int> tileLib = new Dictionary<int, int>()
    {
        {0, 0},

        {1, 1},
        {2, 1},
        {4, 1},
        {8, 1},
        {16, 1},
        {32, 1},


        { 3, 3 },
        { 6, 3 },
        { 12, 3 },
        { 24, 3 },
        { 48, 3 },
        { 33, 3 },


        { 5, 5 },
        { 10, 5 },
        { 20, 5 },
        { 40, 5 },
        { 17, 5 },
        { 34, 5 },


        { 7, 7 },
        { 14, 7 },
        { 28, 7 },
        { 56, 7 },
        { 49, 7 },
        { 35, 7 },

        {9, 9},
        {18, 9},
        {36, 9},

        { 11, 11 },
        { 22, 11 },
        { 44, 11 },
        { 25, 11 },
        { 50, 11 },
        { 37, 11 },

        { 15, 15 },
        { 30, 15 },
        { 60, 15 },
        { 57, 15 },
        { 51, 15 },
        { 39, 15 },


        { 23, 23 },
        { 46, 23 },
        { 29, 23 },
        { 58, 23 },
        { 53, 23 },
        { 43, 23 },

        {27, 27},
        {54, 27},
        {45, 27},

        {31, 31},
        {62, 31},
        {61, 31},
        {59, 31},
        {55, 31},
        {47, 31},

        {63, 63},
    };

    public void Update()
    {
        // GetMouseButtonDown is true only in the frame the button goes down, so holding the button
        // places nothing more.
        if (Input.GetMouseButtonDown(0))
        {
            PutTile(Input.mousePosition);
        }
    }

    void PutTile(Vector3 mousePosition)
    {
    }
}
