/*
 * Paged, searchable list of recommended alliances. initData resets paging, fetches the player's
 * pending applications and then requests the first page. Each reply appends rows, stores the
 * server's total in maxCount and advances page. A trailing load-more row appears while fewer rows
 * than maxCount are loaded, and clicking it fetches the next page. A search runs as a separate
 * request tracked by tempSearchKey, which blocks repeat searches until the reply arrives; a
 * non-empty result replaces the list and becomes searchKey for later pages.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
using GKServer;
using I18N = SELSAVIO.I18N.I18n;


[ContentID("joinallianceview_content")]
[SELSAVIO.MVC.Register(typeof(JoinAllianceViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class JoinAllianceView : BaseListView {
	public UILabel search;
	public UIInput searchInput;
	public ListViewItemMore itemMoreTemplate;
	public UIButton btnSearch;
	/// <summary>
	/// Rows loaded so far, across all fetched pages.
	/// </summary>
	private List<AllianceInfoVO> list;
	/// <summary>
	/// Next page to request, starting at 1.
	/// </summary>
	private int page;
	/// <summary>
	/// Total reported by the server; 0 until the first reply.
	/// </summary>
	private int maxCount;
	/// <summary>
	/// Keyword sent with paging requests; null until a search returns results.
	/// </summary>
	private string searchKey;
	/// <summary>
	/// Non-null only while a search request is waiting for its reply.
	/// </summary>
	private string tempSearchKey;
	private bool isButtonDoing = false;
	private float resButtonLocalPosX;

	public void Awake() {
		base.Awake();
		searchInput.label.text = I18N.T("alliance.search.input.limit");
		list = new List<AllianceInfoVO>();
		resButtonLocalPosX = search.transform.localPosition.x;
		search.text = I18N.T("common.search");
	}

	public void initData() {
		page = 1;
		maxCount = 0;
		searchKey = null;
		tempSearchKey = null;
		initUI();
		doSearching(false);
		// The applied list loads before the first page so rows can show cancel for alliances
		// already applied to.
		NetProxy.Instance.OnGetPlayerAllianceAppliedList(() => getAllianceRecommentList());
	}
		
	public override void clearData() {
		base.clearData();
		if(list != null) {
			list.Clear();
		}
        // Stops the repeating search-button animation if it is still running.
        if (IsInvoking()) {
            CancelInvoke();
        }
	}

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index) {
        // The only index beyond the loaded rows is the extra one that GetTotalNum adds, which
        // becomes the load-more row.
        if (index < list.Count) {
            JoinAllianceItem item = (JoinAllianceItem)base.ItemForRowAtIndexPath(listView, index);
            item.initData(list[index]);
            return item;
        } else {
            ListViewItemMore mit = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
			if(mit==null) {
				mit=listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;
				mit.clickItemHandler += OnListEndHandler;
			}
			mit.state=ListViewItemMore.State.Normal;
			return mit;
        }
    }

	void getAllianceRecommentList() {
		if(this == null || listView == null) return;
		// Stops once all known rows are loaded; with maxCount 0 (no reply yet) the request always
		// goes out.
		if (maxCount!=0 && list.Count >= maxCount) {
			return;
		}
		emptyWarning.SetActive(false);
        NetProxy.Instance.OnGetAllianceRecommentList(page, searchKey, OnGetAllianceRecommentList, new NetIndicatorVO {
            trigger = listView.gameObject, POS = INDICATOR_POS.LIST, Mask = true
        });
	}

	private void OnListEndHandler(object sender,ViewListItem.ItemEventArgs e) {
		getAllianceRecommentList();
	}

    protected override int GetTotalNum(GKListView listView) {
        if (list== null) {
            return 0;
        }
		// For example, 20 of 45 loaded gives 21 rows, the last being load-more. 45 of 45, or an
		// empty list, gives no extra row.
		return list.Count < maxCount && list.Count != 0 ? list.Count + 1 : list.Count;
    }

	public void onClickSearch() {
		//耗时的请求未完成的时候，点击无效
		if (tempSearchKey != null) {
			GKAlert.Show(I18N.T("alert.notice.alliance.search.waitting"),I18N.T("common.notice"),WelveLia.ALERT_LEVEL.NOTICE,2,"",null,null,"",NGUIText.Alignment.Center);
			return;
		}
		string keyword = searchInput.value.Trim();
		if(string.IsNullOrEmpty(keyword)) return;
		// Search keywords must pass the same rule as alliance names.
		if (AllianceProxy.Instance.VerifyAllianceName(keyword)) {
			doSearching(true);
			tempSearchKey = keyword;
            NetProxy.Instance.OnGetAllianceRecommentList(1, tempSearchKey, OnSearchAllianceRecommentList, new NetIndicatorVO {
                trigger = listView.gameObject, POS = INDICATOR_POS.LIST, Mask = true
            });
		}
	}

	void OnSearchAllianceRecommentList(AllianceRecommentResponseVO arrVO) {
		// this == null catches a Unity object destroyed before the reply arrived.
		if (this == null || !gameObject.activeSelf) return;
		doSearching(false);
		// Only a non-empty result resets to page 1 and replaces the rows, after which the shared
		// handler advances page to 2. An empty result keeps the old list and the old search key.
		if (arrVO.count > 0) {
			page = 1;
			searchKey = tempSearchKey;
			list.Clear();
			OnGetAllianceRecommentList(arrVO);
		}else {
			GKAlert.Show(I18N.T("alert.notice.search.nothing"),I18N.T("common.notice"),WelveLia.ALERT_LEVEL.NOTICE,2,"",null,null,"",NGUIText.Alignment.Center);
		}
		// Cleared on both paths so the next search can start.
		tempSearchKey = null;
	}

    void OnGetAllianceRecommentList(AllianceRecommentResponseVO arrVO) {
		if(this == null || gameObject == null || !gameObject.activeSelf) return;
		// maxCount is refreshed from every reply.
		maxCount = arrVO.count;
        foreach (var v in arrVO.list) {
            list.Add(v);
        }
        listView.ReloadData();
        page++;
    }

	public void OnClickAllianceJoin(long allianceID) {
		var aid=allianceID.ToString();
		// An alliance found here has a pending application, so the click cancels it by its
		// application id.
		if(AllianceProxy.Instance.AppliedDictionary.ContainsKey(aid)) {
			long applyID=AllianceProxy.Instance.AppliedDictionary[aid];
            NetProxy.Instance.OnCancelAllianceApplied(applyID, callBackCancelAllianceApply);
		}else {
            NetProxy.Instance.OnJoinAlliance(allianceID, callBackAllianceJoin);
		}
	}

    public void clickAllianceItem(object obj) {
		System.Collections.Generic.Dictionary<string,object> dic = new System.Collections.Generic.Dictionary<string,object>();
		dic["id"]=obj;
		dic["from"] = (int)Constants.AllianceFrom.SearchList;
		window.ShowContent("alliance_dialog", dic);
	}

	public void updateButtonDoing() {
		if (isButtonDoing) {
			Utils.updateDoingText(search);
		}
	}

	void doSearching(bool isButtonDoing) {
		this.isButtonDoing = isButtonDoing;
		if (this.isButtonDoing) {
			Utils.disabledButton(btnSearch);
			// Calls updateButtonDoing every 0.5 seconds, starting now, to animate the button text.
			InvokeRepeating("updateButtonDoing", 0f, 0.5f);
		}else {
			if (IsInvoking()) {
				CancelInvoke();
			}
			Utils.enabledButton(btnSearch);
    		Utils.resetDoingText(search,I18N.T("common.search"),resButtonLocalPosX);
		}
	}
	
	void callBackCancelAllianceApply(CancelAllianceAppliedResponseVO cancelAllianceAppliedResponseVO) {
        // Removes the entry whose application id matches; the loop breaks right after the removal,
        // so enumeration never continues over the modified dictionary.
        if(cancelAllianceAppliedResponseVO.player_apply != null) {
    	    foreach(KeyValuePair<string,long> keyValue in AllianceProxy.Instance.AppliedDictionary) {
    			if(keyValue.Value == cancelAllianceAppliedResponseVO.player_apply.id) {
		    		AllianceProxy.Instance.AppliedDictionary.Remove(keyValue.Key);
			    	break;
		    	}
		    }
		}
		if(this != null && gameObject.activeSelf) {
			listView.ReloadData();
		}
	}
	
	void callBackAllianceJoin(AllianceJoinResponseVO allianceJoinResponseVO) {
		if(allianceJoinResponseVO.alliance != null) {
			AllianceProxy.Instance.SeedAllianceVO(allianceJoinResponseVO.alliance);
        }
		if(allianceJoinResponseVO.player_config != null) {
			PlayerProxy.Instance.SeedConfig(allianceJoinResponseVO.player_config);
		}
		// need_check 1 means an application was sent, so the applied list is refetched and the row
		// can switch to cancel. Otherwise the player joined directly: the window closes, the
		// alliance button is updated and alliance chat is fetched.
		if(allianceJoinResponseVO.need_check == 1) {
			NetProxy.Instance.OnGetPlayerAllianceAppliedList(() => {
				if(this != null && gameObject.activeSelf) {
					listView.ReloadData();
				}
			});
			ToasterProxy.Instance.ShowToaster(I18N.T("toaster.application.send.successfully"),"common_tanhao");
		} else {
            GKFrameManager.Instance.Hide(window.id);
            Utils.PressAllianceButton(false);
            ToasterProxy.Instance.ShowToaster(I18N.T("toaster.joined.alliance"), "common_tanhao");
            NetProxy.Instance.OnGetChatList((int)WelveLia.CHANNEL.ALLIANCE, 0, null);
        }
	}
	
}
