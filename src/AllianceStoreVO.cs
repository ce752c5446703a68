/*
 * Groups store items under one tab, with a localized tab title and a layout height.
 */
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;
using System.Collections.Generic;

public class AllianceStoreVO
{

	public int catalog;
	public List<AllianceStoreItemVO> storeItems = new List<AllianceStoreItemVO>();

	public int height {
		get {
			// Rows hold four items each, and the height is 67 plus 180 per row. For example, 5
			// items give 4/4+1 = 2 rows and a height of 427; an empty tab still gets one row and
			// 247.
			int size = (storeItems.Count-1)/4;
			return 67 + (size + 1) * 180;
		}
	}

    public string CatalogType
    {
        get
        {
            return I18n.T("alliancestore." + catalog + ".name");
        }
    }

}
