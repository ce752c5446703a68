/*
 * Pop-up menu with copy and block actions for one chat or private message. Init stores the message
 * and its starting parent, then hides the menu. Show lifts the menu out to a ChatNavigation or
 * PrivateTemplate ancestor while keeping its world position, disables the enclosing scroll view,
 * and tells ancestors through SendMessageUpwards that it opened. Hide puts it back under the
 * starting parent and re-enables scrolling. Update calls Hide on any left click outside the
 * trigger and both buttons.
 */
using GKView;
using UnityEngine;

public class PrivateMessageTooltipMenu : MonoBehaviour
{
    public UIButton CopyButton;
    public UIButton BlockButton;
    public GameObject trigger;

    Transform messageContainer;
    bool isSenderBlocked;
    GKView.ChatVO chatMessage;
    WelveLia.PrivateContent message = null;

    public void Init (object message)
    {
        if (message is GKView.ChatVO)
        {
            chatMessage = message as GKView.ChatVO;
        }
        else
        {
            // Any object that is not a ChatVO comes here through 'as', so other types leave
            // message null.
            this.message = message as WelveLia.PrivateContent;
        }

        messageContainer = transform.parent;
        Hide();
    }

    protected virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (UICamera.hoveredObject != trigger.gameObject && 
                UICamera.hoveredObject != CopyButton.gameObject &&
                UICamera.hoveredObject != BlockButton.gameObject)
            {
                Hide();
            }
        }
    }

    #region Show
    public void Show()
    {
        // No menu opens while the list is being dragged.
        if (null != ScrollView && ScrollView.isDragging)
        {
            return;
        }

        // Scrolling is switched off before the move, while the parent walk in ScrollView still
        // starts inside the list.
        SetScrollViewEnabled(false);

        if (ChatMessage != null)
        {
            AttachToContainer(GetComponentInParent<ChatNavigation>().transform);
        }
        else
        {
            AttachToContainer(GetComponentInParent<PrivateTemplate>().transform);
        }

        gameObject.SetActive(true);

        if (ChatMessage != null)
        {
            SendMessageUpwards("ShowChatCellTooltipMenuMessage", this);
        }
        else
        {
           SendMessageUpwards("ShowPrivateMessageTooltipMenuMessage", this);
        }
        
    }

    void Hide()
    {
        AttachToContainer(messageContainer);
        gameObject.SetActive(false);
        // This runs after reattaching, so the parent search starts from the message again.
        SetScrollViewEnabled(true);
    }

    void AttachToContainer(Transform container)
    {
        Vector3 pos = transform.position;
        // Setting the parent and then restoring the saved world position keeps the menu where it
        // was on screen.
        transform.parent = container;
        transform.position = pos;
    }

    void SetScrollViewEnabled (bool isEnabled) {
        if (null != ScrollView)
        {
            ScrollView.enabled = isEnabled;
        }
    }
    #endregion

    #region Event Handler
    UIScrollView ScrollView
    {
        get
        {
            return this.GetComponentInParent<UIScrollView>();
        }
    }

    public bool IsSenderBlocked {
        get { return isSenderBlocked; }
        set {
            isSenderBlocked = value;
            // The button caption follows the flag, using fixed English text.
            BlockButton.GetComponentInChildren<UILabel>().text =  isSenderBlocked ? "Unblock" : "Block";
        }
    }

    #endregion
    
    #region Actions
    public void OnClickCopy()
    {
        Hide();
    }

    public void OnClicBlock()
    {
        if (ChatMessage != null)
        {
            SendMessageUpwards("ChatCellBlockMessage", ChatMessage);
        }
        else
        {
            SendMessageUpwards("PrivateMessageBlockMessage", message);
        }
        
        Hide();
    }

    #endregion

    public GKView.ChatVO ChatMessage
    {
        get
        {
            return chatMessage;
        }
    }

    public WelveLia.PrivateContent Message
    {
        get
        {
            return message;
        }
    }
}
