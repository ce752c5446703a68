/*
 * Writes a title into a label and moves two sprites so they flank it evenly, each one offset
 * pixels beyond half the label's width.
 */
using UnityEngine;
using WelveLia;

public class HeadTitle : MonoBehaviour
{
    public UISprite left;

    public UILabel lblTitle;

    public UISprite right;

    public int offset = 10;

    public void Awake()
    {
        SetTitle("ok");
    }

    public void SetTitle(string title)
    {
        lblTitle.text = title;
        int width = lblTitle.width;
        // The width is read after the text is set. For example, a width of 200 with offset 10 puts
        // left at x -110 and right at x 110.
        left.transform.localPosition = new Vector3(-width / 2f - offset, 0, 0);
        right.transform.localPosition = new Vector3(width / 2f + offset, 0, 0);
    }
}
