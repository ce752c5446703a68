/*
 * Contract for an item in a GKListView: it carries its data, index, size, position, type and
 * visibility, reports its check state, and can enter or leave edit mode with optional animation.
 */
using UnityEngine;
public interface IListItem
{
    ListContent listContent { get; set; }
    object Data { get; set; }
    bool Visible { get; set; }
    int ItemIndex { get; set; }
    float Width { get; }
    float Height { get; }

    Vector3 Position { get; set; }
    GKListView ListView { get; set; }
    string Type { get; }

    bool IsChecked();

    void EnterEditMod(bool needAnimation = true);
    void QuitEditMod(bool needAnimation = true);

    void OnCheck(bool isChecked);
}
