/*
 * Shows one kingdom's name and status under its btnWorld button and reports clicks. OnClick sends
 * OnClickItem upward with this item, and WorldList receives it. Awake reuses and clears existing
 * Label and Label1 children; if there are none, SetTitle builds two labels on first use.
 */
using UnityEngine;
using WelveLia;

public class WorldListItem : MonoBehaviour {
    private UILabel label;
    private UILabel label1;
    public void Awake()
    {
        Transform tran = transform.FindChild("btnWorld");
        Transform tran2 = tran.FindChild("Label");
        // Without a Label child both labels stay null, and SetTitle creates them.
        if (tran2 != null)
        {
            label = tran2.GetComponentInChildren<UILabel>();
            label1 = tran.FindChild("Label1").GetComponentInChildren<UILabel>();
            label.text = string.Empty;
            label1.text = string.Empty;
        }
        
    }
    public void OnClick()
    {
        SendMessageUpwards("OnClickItem", this);
    }

    public void SetTitle(ServerVO server)
    {
        if (null == label)
        {
            label = CreateUILabel(24, new int[2] { 122, 24 });
            label.transform.localPosition = new Vector3(0, -90, 0);

            label1 = CreateUILabel(20, new int[2] { 94, 20 });
            label1.transform.localPosition = new Vector3(0, -110, 0);

            // label's bottom anchor follows label1, which keeps the title above the status line.
            label.bottomAnchor.target = label1.transform;
            label.bottomAnchor.relative = 1;
        }
        // Both formats share vars. Name Alpha with id 3 gives Alpha#3, and label1 shows
        // OpenStatus, a line break, the localized population word and populationStatus.
        object[] vars = new object[4] { server.kingdomName, server.world_id, server.OpenStatus, server.populationStatus };
        label.text = string.Format("{0}#{1}", vars);
        label1.text = string.Format("{2}\n" + SELSAVIO.I18N.I18n.T("common.population", null) + ": {3}", vars);
    }

    UILabel CreateUILabel(int fSize, int[] size)
    {
        Transform tran = transform.FindChild("btnWorld");
        UILabel label = NGUITools.AddChild<UILabel>(tran.gameObject);
        label.transform.parent = tran.transform;
        label.transform.localScale = Vector3.one;
        // The text is a fixed light colour with a dark outline. The width and height are only
        // starting sizes, since ResizeFreely lets the label grow to fit its text.
        label.alignment = NGUIText.Alignment.Automatic;
        label.fontSize = fSize;
        label.color = new Color(1f, 0.9529412f, 0.87058824f);
        label.effectColor = new Color(0.023529412f, 0.105882354f, 0.07058824f);
        label.effectStyle = UILabel.Effect.Outline;
        label.pivot = UIWidget.Pivot.Bottom;
        label.applyGradient = false;
        label.depth = 5;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.width = size[0];
        label.height = size[1];
        label.MakePixelPerfect();
        return label;
    }
}
