/*
 * A grid cell for one store item. initUI finds the number, name and price labels in the prefab
 * hierarchy once and parents the cell, and setData fills those labels from a store entry using
 * ItemProxy and StoreProxy. Both click handlers send the same purchase request for the item's Id.
 */
using SELSAVIO;using I18N=SELSAVIO.I18N;using MVC=SELSAVIO.MVC;using System;using System.Collections;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading;
using UnityEngine;
using WelveLia;

public class StoreItem : GridItem
{
    /// <summary>
    /// These labels are resolved in initUI and cached. The setters below dereference them directly.
    /// </summary>
    private UILabel number;
    private UILabel name;
    private UILabel price;

    public override void initUI(Transform parent)
    {
        base .initUI(parent);

        // Because of the null check, each lookup runs only until it succeeds. If the child is
        // missing, an error is logged, the field stays null and it is tried again on the next
        // initUI.
        if (number == null)
        {
            // The number label is searched under body, while the name label below is searched
            // under this object's own transform.
            Transform numberTransform = body.transform.FindChild("number");
            if (numberTransform != null)
            {
               number = numberTransform.GetComponent(typeof(UILabel)) as UILabel;
            }
            if (numberTransform == null || number == null)
            {
                Debug.LogError("-----Can't find child 'number' in StoreItem!");
            }

        }

        if (name == null)
        {
            Transform nameTransform = transform.FindChild("name");
            if (nameTransform != null)
            {
                name = nameTransform.GetComponent(typeof(UILabel)) as UILabel;
            }
            if (nameTransform == null || name == null)
            {
                Debug.LogError("-----Can't find child 'name' in StoreItem!");
            }
         }

        if (price == null)
        {
            // The price label is nested two levels down: number_label inside the
            // SELSAVIO-ValueButton child of body.
            Transform valueButton = body.transform.FindChild("SELSAVIO-ValueButton");
            if (valueButton != null)
            {
                Transform priceTransform = valueButton.transform.FindChild("number_label");
                if (priceTransform != null)
                {
                    price = priceTransform.GetComponent(typeof(UILabel)) as UILabel;
                }
            }
            // A single error covers both a missing button and a missing label inside it.
            if (valueButton == null || price == null)
            {
                Debug.LogError("-----Can't find child 'SELSAVIO-ValueButton' in StoreItem!");
            }
        }

        // The cell is reparented and reset after the lookups, whether or not they succeeded.
        transform.parent = parent;
        gameObject.transform.Reset();
    }

    public void setData(Transform parent, WelveLiaVO clientVO)
    {
        gameObject.SetActive(true);
        transform.parent = parent;
        // clientVO must be a StoreVO. Any other type throws InvalidCastException here.
        WelveLia.StoreVO storeItemVO = (WelveLia.StoreVO)clientVO;
        gameObject.name = storeItemVO.storeGds.ID.ToString();
        WelveLia.ItemVO ItemVO = ItemProxy.Instance.getGdsItemVO(storeItemVO.storeGds.ID);
        // Id comes from the item record that matches the store goods ID. That Id is what pricing
        // and purchase use.
        Id = ItemVO.id;
        setIco(ItemProxy.Instance.loadIcoTexture(ItemVO));
        setName(ItemVO.name);
        setNumber(ItemVO.count);
        // The price is looked up by the item Id rather than by the store entry.
        setPrice(StoreProxy.Instance.getStorePrice(Id));
    }

    public void setNumber(int number)
    {
        this.number.text = number.FormatWithComma();
    }


    public void setName(string name)
    {
        this.name.text = name;
    }

    public void setPrice(int price)
    {
        this.price.text = price.FormatWithComma();
    }

    public void onClickItem()
    {
        // Clicking the cell and clicking its buy button send the identical request.
        ItemProxy.Instance.buyItem(Id, false, null, null);
    }

    public void onClickBuy()
    {
        ItemProxy.Instance.buyItem(Id, false, null, null);
    }
}
