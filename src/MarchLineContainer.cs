/*
 * Keeps one MarchLine view per march id in marchLineDic and keeps it in step with the march list
 * passed to UpdateMarchLine. It creates views for new unfinished marches and removes finished,
 * vanished or unlisted ones. Removing a finished attack on a city or monster first plays an attack
 * animation and parks the target point in fightingMarch until the animation ends. A returning
 * march created from a parked point stays hidden until that animation's callback shows it, and
 * monster targets raise AttackMonsterHandler with state 1 at the start and 0 at the end. ShowLine
 * and HideLine manage a separate single reusable line.
 */
using System.Collections.Generic;
using System;
using WelveLia;
using UnityEngine;
using SELSAVIO;

public class MarchLineContainer : MonoBehaviour
{
    private GameObject marchLinePrefab;
    private MarchLine _currentMarchLine;
    private MarchLine marchLine;
    public Dictionary<long, MarchLine> marchLineDic = new Dictionary<long, MarchLine>();
    private List<Vector2> fightingMarch = new List<Vector2>();

    public delegate void AttackAction(int startX, int startY, int x, int y, int state);
    public event AttackAction AttackMonsterHandler;

    public MarchLine currentMarchLine
    {
        set { _currentMarchLine = value; }
        get { return _currentMarchLine; }
    }

    public void UpdateMarchLine(List<MarchLineVO> list, MapLayout layout)
    {
        // hasList collects every id in this update, so the second pass can drop views whose march
        // is no longer listed.
        HashSet<long> hasList = new HashSet<long>();
        foreach (MarchLineVO marchline in list)
        {
            hasList.Add(marchline.obj_id);
            if (marchLineDic.ContainsKey(marchline.obj_id))
            {
                // The view gets the new data before RemoveMarch runs, because RemoveMarch reads
                // march_type and IsComplete from it to choose between the attack animation and
                // plain destruction.
                marchLineDic[marchline.obj_id].marchline = marchline;
                if (marchline.IsComplete() || !MapProxy.Instance.marchLineLib.ContainsKey(marchline.obj_id))
                {
                    RemoveMarch(marchline.obj_id);                   
                }
            }
            else
            {
                // A march that is already complete when first seen never gets a view.
                if (!marchline.IsComplete())
                {
                    AddMarchLine(marchline, layout);
                }
            }
        }
        // Ids are gathered first because RemoveMarch removes entries from marchLineDic, and
        // changing a Dictionary while enumerating it throws InvalidOperationException.
        HashSet<long> deletedList = new HashSet<long>();
        foreach (KeyValuePair<long, MarchLine> kvp in marchLineDic)
        {
            if (!hasList.Contains(kvp.Key))
            {
                deletedList.Add(kvp.Key);
            }
        }

        foreach (long id in deletedList)
        {
            RemoveMarch(id);
        }
    }

    private void AddMarchLine(MarchLineVO marchline, MapLayout layout)
    {
        if (marchline == null)
        {
            return;
        }
        LoadMarchLinePrefab();
        if (marchLinePrefab == null)
        {
            return;
        }
        // The view is parented under this container with a reset transform before Create fills it
        // from the march data.
        marchLineDic[marchline.obj_id] = GameObject.Instantiate(marchLinePrefab).GetComponent<MarchLine>();
        marchLineDic[marchline.obj_id].transform.parent = transform;
        marchLineDic[marchline.obj_id].transform.Reset();
        marchLineDic[marchline.obj_id].Create(marchline, layout);
        marchLineDic[marchline.obj_id].gameObject.SetActive(true);
        MarchSubType previous = (MarchSubType)marchline.last_march_type;
        MarchSubType current = (MarchSubType)marchline.march_type;
        MapTypeConstants objType = (MapTypeConstants)marchline.target_objtype;
        // A march that switched from ATTACK to BACK starts where its attack ended. If that point
        // is still in fightingMarch, the view is created hidden and is shown later by the attack
        // callback in RemoveMarch.
        if (previous == MarchSubType.ATTACK && current == MarchSubType.BACK)
        {
            if (objType == MapTypeConstants.CITY || objType == MapTypeConstants.MONSTER)
            {
                Vector2 fightingArea = new Vector2(marchline.startWorldX, marchline.startWorldY);
                if (fightingMarch.Contains(fightingArea))
                {
                    marchLineDic[marchline.obj_id].gameObject.SetActive(false);
                }
            }
        }

        CircleMenuProxy.Instance.HideMenu();
    }

    public void DestroyAll()
    {
        foreach (MarchLine ml in marchLineDic.Values)
        {
            Destroy(ml.gameObject);
        }
        marchLineDic.Clear();
        fightingMarch.Clear();
        _currentMarchLine = null;
    }

    public void RemoveMarch(long id)
    {
        if (marchLineDic.ContainsKey(id))
        {
            CircleMenuProxy.Instance.HideMenu();
            MarchLine ml = marchLineDic[id];
            
            // The view is removed from the dictionary before any animation, so the callback's
            // search and later updates no longer see it.
            marchLineDic.Remove(id);
            MarchSubType current = (MarchSubType)ml.marchline.march_type;
            MapTypeConstants objType = (MapTypeConstants)ml.marchline.target_objtype;
            // Only a visible, completed march of type ATTACK, RALLY_ATTACK_MASTER or
            // RALLY_ATTACK_DONE against a city or monster plays the attack; every other case
            // destroys the view at once.
            if (ml.gameObject.activeInHierarchy && ml.marchline.IsComplete())//march complete
            {
                if (current == MarchSubType.ATTACK || current == MarchSubType.RALLY_ATTACK_MASTER || current == MarchSubType.RALLY_ATTACK_DONE)//is in attacking
                {
                    if (objType == MapTypeConstants.CITY || objType == MapTypeConstants.MONSTER)
                    {
                        Vector2 fightingArea = new Vector2(ml.marchline.endWorldX, ml.marchline.endWorldY);
                        fightingMarch.Add(fightingArea);
                        if (objType == MapTypeConstants.MONSTER)
                        {
                            ShowMonsterAttack(ml.marchline.startX, ml.marchline.startY, ml.marchline.endX, ml.marchline.endY);
                        }
                        // When the attack ends, the view is destroyed and its point is released.
                        // Because of the break, only the first hidden view starting at that point
                        // is shown again.
                        ml.ShowAttack(() =>
                        {
                            if (objType == MapTypeConstants.MONSTER)
                            {
                                ShowMonsterIdle(ml.marchline.startX, ml.marchline.endY, ml.marchline.endX, ml.marchline.endY);
                            }
                            GameObject.Destroy(ml.gameObject);
                            fightingMarch.Remove(fightingArea);
                            foreach (KeyValuePair<long, MarchLine> kvp in marchLineDic)
                            {
                                if (!kvp.Value.gameObject.activeSelf && kvp.Value.marchline.startWorldX == fightingArea.x && kvp.Value.marchline.startWorldY == fightingArea.y)
                                {
                                    kvp.Value.gameObject.SetActive(true);
                                    kvp.Value.setWalkingAnimation(objType == MapTypeConstants.CITY);
                                    break;
                                }
                            }
                        }, objType == MapTypeConstants.CITY);
                    }
                    else
                    {
                        GameObject.Destroy(ml.gameObject);
                    }
                }
                else
                {
                    GameObject.Destroy(ml.gameObject);
                }
            }
            else
            {
                GameObject.Destroy(ml.gameObject);
            }
        }
    }

    /// <summary>
    /// AttackMonsterHandler needs a subscriber before a monster attack finishes, since it is
    /// invoked without a null check. State 1 means attacking and 0 means idle.
    /// </summary>
    private void ShowMonsterAttack(int startX, int startY, int x, int y)
    {
        this.AttackMonsterHandler(startX,startY,x,y,1);
    }

    private void ShowMonsterIdle(int startX, int startY, int x, int y)
    {
        this.AttackMonsterHandler(startX, startY, x, y, 0);
    }

    /// <summary>
    /// Creates the shared preview line once and reuses it on later calls; HideLine only deactivates
    /// it.
    /// </summary>
    public void ShowLine(MarchLineVO vo, MapLayout layout)
    {
        LoadMarchLinePrefab();
        if (marchLinePrefab == null)
        {
            return;
        }
        if (marchLine == null)
        {
            marchLine = GameObject.Instantiate(marchLinePrefab).GetComponent<MarchLine>();
            marchLine.transform.parent = transform;
            marchLine.transform.Reset();
        }
        marchLine.gameObject.SetActive(true);
    }

    public void HideLine()
    {
        if (marchLine != null)
        {
            marchLine.gameObject.SetActive(false);
        }
    }

    public void Refresh(MapLayout layout)
    {
    }

    /// <summary>
    /// Loads the prefab from Resources on first use and caches it in marchLinePrefab.
    /// </summary>
    private void LoadMarchLinePrefab()
    {
        if (marchLinePrefab == null)
        {
            marchLinePrefab = Resources.Load<GameObject>("Prefabs/Map/MarchLine") as GameObject;
        }
    }

    private void UnloadMarchLinePrefab()
    {
        if (marchLinePrefab != null)
        {
            Destroy(marchLinePrefab);
        }
    }
}
