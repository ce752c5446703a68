/*
 * Runs a slide-out minimap. A TweenPosition moves it between collapsed and extended. While
 * extended, each frame puts a view marker at the main map's center and a marker at the player's
 * city. Tile-to-local placement and its inverse let a tap on the minimap send the main map to the
 * matching tile. Alliance member markers are requested from the server, thinned out by distance,
 * and cloned from a template button, and Clear destroys the clones. The kingdom label is refreshed
 * whenever the current kingdom id changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WelveLia;


public class MiniMapView : MonoBehaviour {
    // 迷你地图上的城堡展现位置和实际世界地图上的有些偏差
    private const int SIDE_BLANK = 20;
    public BoxCollider mapCollider;
    public UITexture throneTexture;
    public UIButton playerPostionBtn;
    public UIButton allianceMemberPostionBtn;
    public UIButton allianceLeaderPostionBtn;

    public Transform viewPostionTrans;

    public UIButton showResourceBtn;

    public GameObject resourceObject;
    public List<UIButton> memberPosList = new List<UIButton>();
    public UILabel resLevel0Label;
    public UILabel resLevel1Label;
    public UILabel resLevel2Label;
    public UILabel resLevel3Label;
    public UILabel resLevel4Label;
    public UILabel kingdomNameLabel;
    
    public GameObject closeArrow;

    /// <summary>
    /// Its from value, captured in Awake, is the collapsed position. OnClickExtend compares against
    /// from and to exactly.
    /// </summary>
    private TweenPosition tweenPos;

    private bool isInitUI = false;
    private bool isShowResource = false;
    private bool isExtend = false;

    /// <summary>
    /// Keeps playTween from restarting the view marker's scale tween. OnTweenFinished clears it.
    /// </summary>
    private bool isViewTweenPlay = false;

    private Vector2 cellSize;
    private Vector2 halfCellSize;
    private Camera chromeCamera;
    private int preCenterX = 0;
    private int preCenterY = 0;
    private int prePlayerX = 0;
    private int prePlayerY = 0;
    private TweenScale viewTween;

    /// <summary>
    /// Starts at -1 so that the first Update writes the kingdom label.
    /// </summary>
    private int preKid = -1;
    public void Awake()
    {
        tweenPos = gameObject.GetComponent<TweenPosition>();
        tweenPos.from = this.transform.localPosition;
        
        var mapSize = mapCollider.size;
        // The 40 covers SIDE_BLANK on both sides, spread over 799 steps. For example, a collider
        // 839 wide gives a cell of 1, so tile 100 lands at 20 + 100 + 0.5 = 120.5.
        cellSize.x = (mapSize.x - 40) / 799;
        cellSize.y = (mapSize.y - 40) / 799;
        halfCellSize = cellSize * 0.5f;

        viewTween = viewPostionTrans.GetComponent<TweenScale>();

        showResourceBtn.gameObject.SetActive(false);

        initData();
    }

    public void Update()
    {
        // The city marker is shown only while the kingdom being viewed is the player's own.
        if (GKGameVO.CurrentKid != GKGameVO.kid){
            if (playerPostionBtn.gameObject.activeInHierarchy){
                playerPostionBtn.gameObject.SetActive(false);
            }
        }else{
            if (!playerPostionBtn.gameObject.activeInHierarchy){
                playerPostionBtn.gameObject.SetActive(true);
            }
        }

        if (preKid != GKGameVO.CurrentKid)
        {
            var currentServerVO = ServerProxy.Instance.GetCurrentServerVO();
            kingdomNameLabel.text = string.Format("{0}#{1}", currentServerVO.kingdomName, currentServerVO.world_id);
            preKid = GKGameVO.CurrentKid;
        }
        // Tracking starts only after the forward tween has finished and OnTweenFinish has set
        // isExtend.
        if (!isExtend)
            return;

        setViewPosition();

        setPlayerPosition();
    }

    /// <summary>
    /// The five level labels are localized only once, for levels 1 to 5 in order. A collapsed
    /// minimap is snapped back to its resting position.
    /// </summary>
    public void initData()
    {
        this.gameObject.SetActive(true);
        if(!isInitUI)
        {
            isInitUI = true;
            resLevel0Label.text = SELSAVIO.I18N.I18n.T("resource.zone.level.value",
                new Dictionary<string, object>(){
                    {"level", 1}
            });

            resLevel1Label.text = SELSAVIO.I18N.I18n.T("resource.zone.level.value",
                new Dictionary<string, object>(){
                    {"level", 2}
            });

            resLevel2Label.text = SELSAVIO.I18N.I18n.T("resource.zone.level.value",
                new Dictionary<string, object>(){
                    {"level", 3}
            });

            resLevel3Label.text = SELSAVIO.I18N.I18n.T("resource.zone.level.value",
                new Dictionary<string, object>(){
                    {"level", 4}
            });

            resLevel4Label.text = SELSAVIO.I18N.I18n.T("resource.zone.level.value",
                new Dictionary<string, object>(){
                    {"level", 5}
            });
        }

        if (!isExtend)
        {
            this.transform.localPosition = tweenPos.from;
        }

        setResourceView();

        closeArrow.SetActive(false);
    }

    public void hideData()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Outside an alliance the markers are cleared at once. Inside one, they are rebuilt when the
    /// asynchronous callback returns.
    /// </summary>
    public void setData()
    {
        if (AllianceProxy.Instance.isJoinAlliance()) {
            NetProxy.Instance.GetAllianceMemberListMapPos(GetAllianceMemberMapPosComplete);
        } else {
            Clear();
        }

        setResourceView();
    }

    void GetAllianceMemberMapPosComplete(List<GKServer.AllianceMemberMapPosVO> list) {
        Clear();
        // Sorts by alliance_pos, highest first.
        list.Sort((a, b) => {
            if(a.alliance_pos > b.alliance_pos) {
                return -1;
            } else if(a.alliance_pos == b.alliance_pos) {
                return 0;
            } else {
                return 1;
            }
        });
        GKServer.AllianceMemberMapPosVO player = null;
        for(int index = 0; index < list.Count; index++) {
            // Moves the player's own entry to index 0.
            if(list[index].id == PlayerProxy.Instance.playerId) {
                player = list[index];
                list.RemoveAt(index);
                break;
            }
        }
        list.Insert(0, player);

        // Removes every other entry closer than 20 to list[i]. Index 0 is the player's own entry
        // and the rest run by falling alliance_pos, so the entries kept are the earlier ones. The
        // reference check skips the entry itself.
        for(int i = 0; i < list.Count; i++) {
            for(int j = list.Count - 1; j >= 0; j--) {
                if(list[i] == list[j])continue;
                var dis = Utils.GetGeneralDistance(new Vector2(list[i].x, list[i].y), new Vector2(list[j].x, list[j].y));
                if(dis < 20) {
                    list.RemoveAt(j);
                }
            }
        }

        for(int i = 0; i < list.Count; i++) {
            if(list[i].id != PlayerProxy.Instance.playerId) {
                // alliance_pos 5 is drawn with the single leader button. Every other rank gets its
                // own clone.
                if(list[i].alliance_pos != 5) {
                    UIButton memberPos = Instantiate(allianceMemberPostionBtn);
                    memberPos.GetComponent<MapPos>().x = list[i].x;
                    memberPos.GetComponent<MapPos>().y = list[i].y;
                    // Setting transform.parent keeps the world transform, which changes localScale
                    // under a new parent. The scale is saved first and put back afterwards.
                    Vector3 scale = memberPos.transform.localScale;
                    memberPos.transform.parent = playerPostionBtn.transform.parent;
                    memberPos.transform.localScale = scale;

                    memberPos.gameObject.SetActive(true);
                    // Tile to marker position: x = SIDE_BLANK + x*cell + half a cell; y goes the same way
                    // but downward, as a negative.
                    memberPos.transform.localPosition = new Vector2(SIDE_BLANK + list[i].x * cellSize.x + halfCellSize.x, -SIDE_BLANK - list[i].y * cellSize.y - halfCellSize.y);
                    memberPosList.Add(memberPos);
                } else {
                    allianceLeaderPostionBtn.gameObject.SetActive(true);
                    allianceLeaderPostionBtn.GetComponent<MapPos>().x = list[i].x;
                    allianceLeaderPostionBtn.GetComponent<MapPos>().y = list[i].y;
                    allianceLeaderPostionBtn.transform.localPosition = new Vector2(SIDE_BLANK + list[i].x * cellSize.x + halfCellSize.x, -SIDE_BLANK - list[i].y * cellSize.y - halfCellSize.y);
                }
            }
        }
    }

    public void OnTweenFinish()
    {
        // A finished reverse play means the panel has collapsed, so tracking, the resource button
        // and the arrow are all turned off. A finished forward play turns them on.
        if (tweenPos.direction == AnimationOrTween.Direction.Reverse)
        {
            clearData();
            isExtend = false;
            showResourceBtn.gameObject.SetActive(false);

            closeArrow.SetActive(false);
        }
        else
        {
            isExtend =true;
            showResourceBtn.gameObject.SetActive(true);

            closeArrow.SetActive(true);
        }
    }

    public void OnClickExtend()
    {
        // A click in the middle of the tween matches neither end and does nothing.
        if (this.transform.localPosition == tweenPos.from)
        {
            show();
        }
        else if (this.transform.localPosition == tweenPos.to)
        {
            hide();
        }
    }

    public void OnClickShowResource()
    {
        isShowResource = !isShowResource;
        setResourceView();
    }

    public void OnClickShowTowerList()
    {
    }

    //跳转到城堡
    public void OnClickPlayerPosition()
    {
        MapProxy.Instance.GoToMap(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord,GKGameVO.CurrentKid, false);
    }

    //跳转到联盟成员
    public void OnClickAllianceMemberPosition(GameObject obj)
    {
        var position = obj.GetComponent<MapPos>();
        MapProxy.Instance.GoToMap(position.x, position.y, GKGameVO.CurrentKid, false);
    }

    public void OnClickMiniMap()
    {
        // Acts only on release of the left mouse button.
        if (Input.GetMouseButtonUp(0))
        {
            Hit(Input.mousePosition);
        }
    }

    public void OnTweenFinished()
    {
        isViewTweenPlay = false;
    }

    public void OnClickThrone()
    {
        MapProxy.Instance.GoToMap(MapVO.MIDDLE.x, MapVO.MIDDLE.y, GKGameVO.CurrentKid, true);
    }

    public void Hit(Vector2 position)
    {
        // The camera is looked up on first use and then cached.
        if(chromeCamera == null)
        {
            chromeCamera = MainGame.Instance.chrome.chromeCamera;
        }
        Vector3 worldPosition = chromeCamera.ScreenToWorldPoint(position);
        viewPostionTrans.position = worldPosition;
        Vector3 local = viewPostionTrans.localPosition;
        viewPostionTrans.localPosition = local;

        // The result is clamped to 0–799 and rounded to the nearest tile. The main map is sent
        // there, and the marker is then snapped to that tile's center.
        Vector2 cellPosition =  getCellPositionbyViewPos();

        var tileX = Convert.ToInt32(Mathf.Clamp(cellPosition.x, 0, 799));
        var tileY = Convert.ToInt32(Mathf.Clamp(cellPosition.y, 0, 799));

        MapProxy.Instance.GoToMap(tileX, tileY , GKGameVO.CurrentKid, false);

        setViewPositionbyCell(tileX, tileY);
    }

    /// <summary>
    /// Starts the slide-out and reloads the alliance markers. isExtend is not set until the tween
    /// finishes.
    /// </summary>
    public void show()
    {
        tweenPos.PlayForward();
        clearData();
        setData();
    }

    /// <summary>
    /// Only starts the reverse play, and OnTweenFinish resets the state when it ends.
    /// </summary>
    public void hide()
    {
        tweenPos.PlayReverse();
    }

    /// <summary>
    /// Reports whether the object is active, which initData and hideData control, not whether it is
    /// extended.
    /// </summary>
    public bool isShow()
    {
        return this.gameObject.activeSelf;
    }

    public void clearData()
    {
    }

    /// <summary>
    /// Moves the city marker only when the city's coordinates change.
    /// </summary>
    private void setPlayerPosition()
    {
        int playerX = CityProxy.Instance.City.xCoord;
        int playerY = CityProxy.Instance.City.yCoord;
        if (prePlayerX != playerX || prePlayerY != playerY)
        {
            var position = playerPostionBtn.transform.localPosition;
            position.x = SIDE_BLANK + playerX*cellSize.x + halfCellSize.x;
            position.y = -SIDE_BLANK - playerY*cellSize.y - halfCellSize.y;
            playerPostionBtn.transform.localPosition = position;
            prePlayerX = playerX;
            prePlayerY = playerY;
        }
    }

    /// <summary>
    /// Only a change in the normalized center moves the marker, which also limits how often the
    /// scale tween is started.
    /// </summary>
    private void setViewPosition()
    {
        var coord = MainGame.Instance.map.hexLayer.center;
        int cellX = Utils.NormalizeIndex(coord.x, MapConstants.CYCLE_X);
        int cellY = Utils.NormalizeIndex(coord.y, MapConstants.CYCLE_Y);
        if(cellX != preCenterX || cellY != preCenterY)
        {
            setViewPositionbyCell(cellX, cellY);
            preCenterX = cellX;
            preCenterY = cellY;
        }
    }

    private void setViewPositionbyCell(int localX, int localY)
    {
        Vector3 position = viewPostionTrans.localPosition;
        position.x = SIDE_BLANK + localX * cellSize.x + halfCellSize.x;
        position.y = -SIDE_BLANK - localY * cellSize.y - halfCellSize.y;
        viewPostionTrans.localPosition = position;
        playTween();
    }

    private void setViewPositionbyLocal(float x, float y)
    {
        Vector3 position = viewPostionTrans.localPosition;
        position.x = SIDE_BLANK + x / cellSize.x * cellSize.x + halfCellSize.x;
        position.y = -SIDE_BLANK - -y / cellSize.y * cellSize.y - halfCellSize.y;
        viewPostionTrans.localPosition = position;
        playTween();
    }

    /// <summary>
    /// This undoes the placement math: the SIDE_BLANK margin and half a cell are taken off before
    /// dividing by the cell size.
    /// </summary>
    private Vector2 getCellPositionbyViewPos()
    {
        // Recomputes the cell size from the collider's current size. For example, a cell of 1 at
        // local (120.5, -120.5) gives (120.5 - 20 - 0.5) / 1 = tile (100, 100).
        Vector3 viewPosition = viewPostionTrans.localPosition;
        Vector3 mapSize = mapCollider.size;
        float cellSizeX = (mapSize.x - 40) / 799.0f;
        float cellSizeY = (mapSize.y - 40) / 799.0f;
        return new Vector2((viewPosition.x - SIDE_BLANK - cellSizeX * 0.5f) / cellSizeX, (-viewPosition.y - SIDE_BLANK - cellSizeY * 0.5f) / cellSizeY);
    }

    private void setResourceView()
    {
        resourceObject.SetActive(isShowResource);
    }

    private void playTween()
    {
        if (!isViewTweenPlay)
        {
            viewTween.ResetToBeginning();
            viewTween.PlayForward();
            isViewTweenPlay = true;
        }
    }

    /// <summary>
    /// Destroys every cloned member marker and hides the leader button. The template buttons are
    /// kept.
    /// </summary>
    void Clear() {
        for(int index = 0; index < memberPosList.Count; index ++) {
            Destroy(memberPosList[index].gameObject);
        }
        memberPosList.Clear();
        allianceLeaderPostionBtn.gameObject.SetActive(false);
    }
}
