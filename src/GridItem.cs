using UnityEngine;
using SELSAVIO;

/// <summary>
/// User Interface for list(for ListGridView) item like 'item', 'technology', etc.
/// </summary>
public class GridItem : MonoBehaviour {
    /// <summary>
    /// Child gameobject for body.
    /// If Item is not show its desc, body is shown, or else hidden.
    /// </summary>
    public GameObject body;
    /// <summary>
    /// Icon of UIWidget type.
    /// </summary>
    private UITexture _ico;
    /// <summary>
    /// Id about element.
    /// If the Item is 'Item', it is equal with Item.ID in Item.plist.
    /// </summary>
    private int _id;
    /// <summary>
    /// Child gameobject for desc about Item.
    /// </summary>
    protected Transform desc;
    /// <summary>
    /// Child gameobject for text about Item.desc.
    /// </summary>
    protected UILabel descText;

    /// <summary>
    /// init child gameobjects about icon and desc.
    /// </summary>
    public virtual void initUI(Transform parent) {
        // ico is looked up under body when there is a body, otherwise directly under this object.
        // It is cached once found, so repeated initUI calls skip the search.
        if (_ico == null) {
            Transform icoTransform = body != null ? body.transform.FindChild("ico") : transform.FindChild("ico");
            if (icoTransform != null) {
                _ico = (UITexture)icoTransform.GetComponent(typeof(UITexture));
            }

            if (icoTransform == null || _ico == null) {
				Debug.LogError("-----Can't find child 'ico' in PlayerItem!");
			}
        }

        // desc starts hidden. descText stays null when desc has no "text" child.
        if (desc == null) {
            desc = transform.FindChild("desc");
            if (desc != null) {
                Transform descTextTransform = desc.transform.FindChild("text");
                if (descTextTransform != null) {
                    descText = (UILabel)descTextTransform.GetComponent(typeof(UILabel));
                }
                desc.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Set the picture of UITexture
    /// </summary>
    /// <param name="mainTexture">Texture2D type</param>
    public void setIco(Texture2D mainTexture) {
        _ico.mainTexture = mainTexture;
    }

    public int Id {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// Judge the item show desc or not.
    /// </summary>
    /// <returns></returns>
    public bool isDescShowed() {
        // Needs desc to have been found by initUI.
        return desc.gameObject.activeSelf;
    }

    /// <summary>
    /// Make the item show desc.
    /// </summary>
    public virtual void showDesc() {
        desc.gameObject.SetActive(true);
        // The text is looked up by Id every time it is shown, so Id must be set before this.
        descText.text = ItemProxy.Instance.getItemDesc(Id);
        if (body != null) {
            body.SetActive(false);
        }
    }

    /// <summary>
    /// Hide desc.
    /// </summary>
    void hideDesc() {
        desc.gameObject.SetActive(false);
        if (body != null) {
            body.SetActive(true);
        }
    }

    /// <summary>
    /// Operate desc.
    /// </summary>
    public virtual void onItemDesc() {
        // Without a desc child, toggling does nothing.
        if (desc == null) return;

        if (isDescShowed()) {
            hideDesc();
        } else {
            showDesc();
        }
    }
}
