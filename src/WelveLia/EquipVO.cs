/*
 * Wraps one equipment piece. Setting ID looks up its buff config by EQUIP_ID, then its class
 * config by the buff config's EQUIP_CLASS. It then parses their tables into MATERIAL_BUFFS and
 * EQUIP_MATERIAL. Name, icon paths and quality, the craft check and the buff text all read from
 * those configs and tables, so ID must be set, directly or through the two-argument constructor,
 * before they are used. Icon paths and quality are cached after the first read and are not reset
 * when ID changes.
 */
namespace WelveLia
{
    public class EquipVO : WelveLiaVO
    {
        //装备GDS
        private EquipClassGDS _equipmentGDS;
        private EquipGDS _equipmentBuffGDS;
        //装备品质属性
        public float[][] MATERIAL_BUFFS;
        //装备精华需求
        public int[][] EQUIP_MATERIAL;

        private long _playerEquipID;
        private int _id;
        private bool _isNew;
        
        private string _icoPath;
        private string _icoBGPath;
        private int _icoQuality;

        //角色是否装备中
        private bool _isEquiped;

        /// <summary>
        /// Leaves ID at 0 with no configs and null tables, so isCraftEnough returns false and the
        /// buff methods return empty results until ID is set.
        /// </summary>
        public EquipVO() { }

        public EquipVO(int id, long playerEquipID)
        {
            _playerEquipID = playerEquipID;
            ID = id;
        }

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                // Nothing reloads when the same ID is set again. If no buff config matches a new
                // ID, _equipmentBuffGDS becomes null, but MATERIAL_BUFFS, EQUIP_MATERIAL and
                // _equipmentGDS keep whatever they held before.
                if (_id != value)
                {
                    _id = value;
                    _equipmentBuffGDS = GDSManager.Instance.equipmentBuffGDS.Find(v => v.EQUIP_ID == _id);
                    if (_equipmentBuffGDS != null)
                    {
                        _equipmentBuffGDS.ParseMaterialBuff(out MATERIAL_BUFFS);
                        _equipmentGDS = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == _equipmentBuffGDS.EQUIP_CLASS);
                        if (_equipmentGDS != null)
                        {
                            _equipmentGDS.ParseMaterial(out EQUIP_MATERIAL);
                        }
                    }
                }
            }
        }

        public long PlayerEquipID
        {
            get
            {
                return _playerEquipID;
            }
            set
            {
                _playerEquipID = value;
            }
        }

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

        public string Name
        {
            get
            {
                // Without a class config the name is empty; otherwise the key is "equipment."
                // followed by the class number.
                if (equipmentGDS != null)
                {
                    return SELSAVIO.I18N.I18n.T("equipment." + EquipClass);
                }
                return string.Empty;
            }
        }

        public string getIcoPath()
        {
            // Needs the buff config; the path is built once and then reused.
            if (_icoPath == null)
            {
                _icoPath = string.Format("Textures/Equip/{0}", equipmentBuffGDS.ICON_NAME);
            }
            return _icoPath;
        }

        public string getIcoBGPath()
        {
            if (_icoBGPath == null)
            {
                // ICON_BG is split on '#': the first part names the background texture and the
                // second holds the quality number read by getIcoQuality.
                string icoBG = equipmentBuffGDS.ICON_BG.Split('#')[0];
                _icoBGPath = string.Format("Textures/Equip/{0}", icoBG);
            }
            return _icoBGPath;
        }

        public int getIcoQuality()
        {
            // The cache test is 0, so a parsed quality of 0 is parsed again on every call.
            if (_icoQuality == 0)
            {
                _icoQuality = System.Convert.ToInt32(equipmentBuffGDS.ICON_BG.Split('#')[1]);
            }
            return _icoQuality;
        }

        public bool isEquiped
        {
            get
            {
                return _isEquiped;
            }
            set
            {
                _isEquiped = value;
            }
        }

        public EquipGDS equipmentBuffGDS
        {
            get
            {
                return _equipmentBuffGDS;
            }
        }

        public EquipClassGDS equipmentGDS
        {
            get
            {
                return _equipmentGDS;
            }
        }

        public int EquipClass
        {
            // Gives 0 when no class config was found for the current ID.
            get { return equipmentGDS != null ? equipmentGDS.EQUIP_CLASS : 0; }
        }

        /// <summary>
        /// 当前是否可合成
        /// </summary>
        /// <returns></returns>
        public bool isCraftEnough()
        {
            // False when there is no requirement table.
            if (EQUIP_MATERIAL == null || EQUIP_MATERIAL.Length == 0)
            {
                return false;
            }
            else
            {
                bool haveEnough = true;
                // Each row uses index 1 as the material type and index 2 as the needed count. Rows
                // with type 0 are skipped, so a table made only of such rows returns true.
                foreach (int[] material in EQUIP_MATERIAL)
                {
                    int materialType = material[1];
                    if (materialType == 0) continue;
                    int needCount = material[2];
                    var materials = GDSManager.Instance.GetMaterialsGDSByType(materialType);
                    bool check = false;
                    // A row is met only when one single material of that type reaches the count,
                    // since counts of different materials are not added. Example: need 5 with two
                    // materials held at 3 and 4 fails.
                    foreach (var item in materials)
                    {
                        int count = ItemProxy.Instance.getPlayerItemCount(item.MATERIAL_ID);
                        if (count >= needCount)
                        {
                            check = true;
                            break;
                        }
                    }
                    // The first unmet row ends the check with false.
                    if (!check)
                    {
                        haveEnough = false;
                        break;
                    }
                }
                return haveEnough;
            }

        }

        public string[,] getEquipBuffs()
        {
            if (MATERIAL_BUFFS == null || MATERIAL_BUFFS.Length == 0)
            {
                return new string[0, 0];
            }
            else
            {
                int length = MATERIAL_BUFFS.Length;
                string[,] buffs = new string[length, 2];
                for (int i = 0; i < length; i++)
                {
                    // Index 0 holds the property key and index 1 its value. Rows with a key of 0
                    // or below leave both cells of that row null, so the array keeps one row for
                    // every buff entry.
                    int key = (int)MATERIAL_BUFFS[i][0];
                    if (key > 0)
                    {
                        buffs[i, 0] = Utils.getPropertyName(key);
                        float value = MATERIAL_BUFFS[i][1];
                        int isPercent = PropertyProxy.Instance.getPercent(key);
                        // A percent sign is added only when getPercent returns 0. Example: 12.5 is
                        // shown as "12.5%". The N1 format also follows the current culture's
                        // separators.
                        buffs[i, 1] = string.Format("{0:N1}", value) + (isPercent == 0 ? "%" : string.Empty);
                    }
                }
                return buffs;
            }
        }

        public string getEquipBuffsString()
        {
            if (MATERIAL_BUFFS == null || MATERIAL_BUFFS.Length == 0)
            {
                return string.Empty;
            }
            string text = string.Empty;
            // Unlike getEquipBuffs, rows with a key of 0 or below are left out entirely, and each
            // kept buff ends in a newline.
            foreach (float[] item in MATERIAL_BUFFS)
            {
                int key = (int)item[0];
                if (key > 0)
                {
                    float value = item[1];
                    string propertyName = Utils.getPropertyName(key);
                    int isPercent = PropertyProxy.Instance.getPercent(key);
                    text += propertyName + "  " + string.Format("{0:N1}", value) + (isPercent == 0 ? "%\n" : "\n");
                }
            }
            return text;
        }
    }
}
