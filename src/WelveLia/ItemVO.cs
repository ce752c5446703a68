/*
 * Wraps one item stack, an id and a count. Setting id clears the cached text and icon values and
 * looks up the ItemGDS. When that item's type is 5, it also looks up the MaterialGDS. Name,
 * description, icon and quality are then cached on their first read. Material-only properties read
 * the material config and need a material item.
 */
using System;
using GKServer;

namespace WelveLia
{
    public class ItemVO : WelveLiaVO
    {
        private ItemGDS _itemgds;
        private MaterialGDS _materialGDS;
        private int _id;
        private int _count;
        private string _name;
        private string _desc;
        private string _iconName;
        private bool _isNew;

        private string _icoPath;
        //Quality_1#icon_bg_common#icon_frame_common

        private string _icoBGPath;
        private int _icoQuality;

        public ItemVO(int id,int count)
        {
            this.id = id;
            this.count = count;
        }

        /// <summary>
        /// The incoming id is converted to int, and the setter then reloads all config for it.
        /// </summary>
        public void Seed(ApiItemVO building)
        {
            id = Convert.ToInt32(building.id);
            count = building.count;
        }

        public void Seed(int id, int count)
        {
            this.id = id;
            this.count = count;
        }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Unlike EquipVO, this reloads even when the id does not change.
                _id = value;
                _name = _desc = _iconName = _icoPath = _icoBGPath = null;
                _icoQuality = 0;
                _itemgds = GDSManager.Instance.GetItemGDS(id);
                // The null check comes first because IsMaterial reads _itemgds.TYPE. _materialGDS
                // is only replaced for materials, so a non-material keeps any earlier material
                // config.
                if (_itemgds != null && IsMaterial)
                {
                    _materialGDS = GDSManager.Instance.GetMaterialGDS(id);
                }
            }
        }

        public int count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        public int type
        {
            get
            {
                return _itemgds.TYPE;
            }
        }

        public int value
        {
            get
            {
                return _itemgds.VALUE;
            }
        }

        /// <summary>
        /// ItemVO
        /// </summary>
        public string name
        {
            // Name, description and icon name are cached on first read and are cleared when id
            // changes.
            get
            {
                if (_name == null)
                {
                    _name = ItemProxy.Instance.getItemName(_itemgds);
                }
                return _name;
            }
        }

        public string desc
        {
            get
            {
                if (_desc == null)
                {
                    // Materials take their text from the material type key, and other items from
                    // their NAME key.
                    if (IsMaterial)
                    {
                        _desc = SELSAVIO.I18N.I18n.T("material." + materialType + ".desc");
                    }
                    else
                    {
                        _desc = SELSAVIO.I18N.I18n.T((_itemgds.NAME + ".desc"));
                    }
                }
                return _desc;
            }
        }

        public string IconName
        {
            get
            {
                if (_iconName == null)
                {
                    _iconName = _itemgds.ICON_NAME;
                }
                return _iconName;
            }
        }

        public int unlockLevel
        {
            get
            {
                return this._itemgds.UNLOCK_LEVEL;
            }
        }

        public int useable
        {
            get
            {
                return this._itemgds.USEABLE;
            }
        }

        public int multipleUse
        {
            get
            {
                return this._itemgds.MULTIPLE_USE;
            }
        }

        //隐藏本地物品列表
        //0 显示 1 隐藏
        public int display_attr
        {
            get
            {
                return this._itemgds.HIDE_PACK;
            }
        }

        /// <summary>
        /// 是否需要提示（红点）
        /// </summary>
        public bool isNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
            }
        }

        public string getIcoPath()
        {
            if (_icoPath == null)
            {
                _icoPath = string.Format("Textures/Item/{0}", _itemgds.ICON_NAME);
            }
            return _icoPath;
        }

        public string getIcoBGPath()
        {
            if (_icoBGPath == null)
            {
                string icoBG = _itemgds.ICON_BG.Split('#')[0];
                _icoBGPath = string.Format("Textures/Item/{0}", icoBG);
            }
            return _icoBGPath;
        }

        public int getIcoQuality()
        {
            // Non-materials always report 0. For materials, the second '#' part of ICON_BG is
            // parsed, and a parsed 0 is parsed again on every call.
            if (IsMaterial == false)
                return 0;
            if (_icoQuality == 0)
            {
                _icoQuality = System.Convert.ToInt32(_itemgds.ICON_BG.Split('#')[1]);
            }
            return _icoQuality;
        }

        public bool IsMaterial
        {
            // Type value 5 marks a material here. Every material-only property below depends on
            // it.
            get { return type == 5 ? true : false; }
        }

        public int materialType
        {
            // These read _materialGDS, so they are only valid for material items.
            get { return _materialGDS.MATERIAL_TYPE; }
        }

        public int quality
        {
            get { return _materialGDS.MATERIAL_QUALITY; }
        }

        public int ComposeID
        {
            get { return _materialGDS.COMPOSE_TO_ID; }
        }

        public int GetComposeItemQuality
        {
            // Looks up the compose target's material config on every access, so ComposeID must
            // name a material.
            get { return GDSManager.Instance.GetMaterialGDS(ComposeID).MATERIAL_QUALITY; }
        }

        public string MaterialTypeName
        {
            get
            {
                return SELSAVIO.I18N.I18n.T("material." + materialType);
            }
        }
    }
}
