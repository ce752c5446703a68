/*
 * Searches players by name for an alliance invite and shows the results in a paged list of
 * two-player rows. OnSearch validates the name, resets to page 1 and raises OnSearchHandler. The
 * listener answers through SetData, which replaces the list on page 1 and appends on later pages.
 * While fewer players are loaded than the server total, the list ends with a 'more' row whose
 * click raises the search again for the next page. Invite and player-info clicks from each half
 * row pass through AllianceInvitesItem events up to this view's own events.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;
using System.Collections.Generic;
using I18N = SELSAVIO.I18N;


[ContentID("alliance_invites")]
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(AllianceInvitesMediator))]
public class AllianceInvites : GKContent
{
    public event Action<string, int> OnSearchHandler;
    public UIInput txtAllianceName;
    public UILabel lblSearch;
    public UIButton btnSearch;
    public GKListView listView;
    public AllianceInvitesDoubleItem itemTemplate;
    public ListViewItemMore itemMoreTemplate;
    public UISprite empty;

    /// <summary>
    /// Total number of matches reported by the server. It is compared with playerList.Count to
    /// decide whether the 'more' row is shown.
    /// </summary>
    private int totalCount;
    /// <summary>
    /// Name from the last accepted search. It is reused when loading further pages, so edits to the
    /// input field do not change them.
    /// </summary>
    private string searchName = string.Empty;
    public List<PlayerVO> playerList = new List<PlayerVO>();
    /// <summary>
    /// Page that the next SetData reply belongs to: 1 means replace the list, and anything higher
    /// means append.
    /// </summary>
    private int currentPage = 1; 

    public void Awake()
    {
        this.lblSearch.text = I18N.I18n.T("common.search");
        this.txtAllianceName.defaultText = I18N.I18n.T("alliance.invites.tip");
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
    }

    public void OnSearch()
    {
        string allianceName = txtAllianceName.value.Trim();
        var isValid = PlayerProxy.Instance.VerifyPlayerName(allianceName);
        if (isValid && OnSearchHandler != null)
        {
            // ClearList resets the page to 1, so the reply is treated as a fresh first page. Its
            // Refresh also shows the empty sprite, which the next line hides again while the
            // request is pending.
            ClearList();
            this.empty.gameObject.SetActive(false);
            searchName = allianceName;
            OnSearchHandler(allianceName, this.currentPage);
        }
    }
    public void ClearList()
    {
        this.playerList.Clear();
        this.totalCount = 0;
        this.currentPage = 1;
        Refresh();
    }

    private IListItem GetItems(GKListView listView, int index)
    {
        // Rows before count hold player pairs, and the one row after them, added by GetTotal, is
        // the 'more' row.
        var count = Mathf.CeilToInt(playerList.Count/2f);
        IListItem result = null;
        if (index < count)
        {
            result = listView.DequeueReusableItem(AllianceInvitesDoubleItem.TypeName) as AllianceInvitesDoubleItem;
            // Handlers are wired only on new rows, and recycled rows keep theirs.
            if (result == null)
            {
                result = listView.CreateNewItem(itemTemplate) as AllianceInvitesDoubleItem;
                var item = result as AllianceInvitesDoubleItem;
                item.left.OnInviteHandler += OnInviteHandler;
                item.left.OnCheckPlayerInfoHandler += OnCheckInfoHandler;
                item.right.OnInviteHandler += OnInviteHandler;
                item.right.OnCheckPlayerInfoHandler += OnCheckInfoHandler;
            }
            result.Visible = true;
            int playerIndex = index * 2;
            (result as AllianceInvitesDoubleItem).left.SetData(playerList[playerIndex]);
            int nextIndex = index * 2 + 1;
            // With an odd count the last row hides its right half; for example, 7 players fill
            // rows 0 to 3, and row 3 shows player 6 alone.
            bool hasNextIndex = nextIndex < playerList.Count;
            if (hasNextIndex)
            {
                (result as AllianceInvitesDoubleItem).right.SetData(playerList[nextIndex]);
            }
            (result as AllianceInvitesDoubleItem).right.gameObject.SetActive(hasNextIndex);
        }
        else
        {
            result = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
            if (result == null)
            {
                result = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;
                (result as ListViewItemMore).clickItemHandler += ListEndHandler;
            }
            (result as ListViewItemMore).state = ListViewItemMore.State.Normal;
        }
        return result;
    }

    private void ListEndHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        // Advances the page before asking, so the reply is appended by SetData. The name from the
        // first page's search is sent.
        currentPage++;
        if (OnSearchHandler != null)
        {
            OnSearchHandler(searchName, currentPage);
        }
    }

    public event Action<int> OnInvitePlayerHandler;
    public event Action<int> OnCheckPlayerInfoHandler;
    private void OnInviteHandler(int playerid)
    {
        OnInvitePlayerHandler(playerid);
    }

    private void OnCheckInfoHandler(int playerId)
    {
        OnCheckPlayerInfoHandler(playerId);
    }

    private int GetTotal(GKListView listView)
    {
        int count = 0;
        if (playerList == null)
        {
            count = 0;
        }
        else if (playerList.Count < totalCount)
        {
            // Adds one extra row for 'more'. For example, 20 of 45 loaded gives 10 pair rows plus
            // 1, and once all 45 are loaded it gives 23 rows and no 'more' row.
            count = Mathf.CeilToInt(playerList.Count / 2f) + 1;    
        }
        else
        {
            count = Mathf.CeilToInt(playerList.Count / 2f);
        }
        return count;
    }


    public void SetData(List<PlayerVO> players,int count)
    {
        if (currentPage == 1)
        {
            // The list passed in is kept as is, so the first page's list is the one that later
            // pages are appended to.
            playerList = players;
        }
        else
        {
            playerList.AddRange(players);
        }
        // The total is taken from every reply, so any page can change whether the 'more' row
        // appears.
        totalCount = count;
        Refresh();
    }

    private void Refresh()
    {
        if(playerList.Count == 0)
        {
            this.empty.gameObject.SetActive(true);
        }
        else
        {
            this.empty.gameObject.SetActive(false);
        }
        listView.ReloadData();
    }

}

public class AllianceInvitesDoubleItem : ViewListItem
{
    public static string TypeName = "AllianceInvitesDoubleItem";
    public AllianceInvitesItem left;
    public AllianceInvitesItem right;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
}

public class AllianceInvitesItem : MonoBehaviour
{
    public event Action<int> OnInviteHandler;
    public event Action<int> OnCheckPlayerInfoHandler;
    public UITexture ico;
    public UILabel lblName;
    public UILabel lblPower;
    public UILabel lblInvite;
    public UIButton btnInvite;

    private PlayerVO player;

    public void Awake()
    {
    }

    public void OnInvite()
    {
        if (OnInviteHandler != null)
        {
            // Disabling happens only when a listener exists, before the invite is raised, and
            // lasts until SetData runs for this half row again.
            Utils.disabledButton(btnInvite);
            OnInviteHandler(player.id);
        }
    }

    public void OnCheckPlayerInfo()
    {
        if (OnCheckPlayerInfoHandler != null)
        {
            OnCheckPlayerInfoHandler(player.id);
        }
    }

    public void SetData(PlayerVO player)
    {
        this.player = player;
        this.ico.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(player.avatar));
        this.lblName.text = player.name;
        this.lblPower.text = I18N.I18n.T("common.power") + ": " + player.power.FormatWithComma();
        // Recycled halves always get an explicit state here, so a button disabled for a previous
        // player is enabled again for a player who has not been invited yet.
        if(player.haveInvite)
        {
            Utils.disabledButton(btnInvite);
        }
        else
        {
            Utils.enabledButton(btnInvite);
        }
    }
}
