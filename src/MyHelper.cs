using UnityEngine;

/// <summary>
/// Ids for purchase categories, from 1.
/// </summary>
public enum IAPTypeConstants
{
    FIRST = 1, /*首冲*/
    SPECIAL = 2, /*特惠*/
    ADVANCE = 3, /*进阶*/
    NORMAL = 4, /*常规*/
    TEMPORARY = 5, /*限时促销*/
    WEEK_CARD = 6, /*周卡*/
    MONTH_CARD = 7, /*月卡*/
}

/// <summary>
/// MAX is one past the last helper type.
/// </summary>
public enum HelperConstants
{
    NONE = 0,
    BUILDING = 1,
    RESEARCH = 2,
    TRAIN = 3,
    MARCH = 4,
    EQUIPMENT = 5,
    HOSPITAL = 6,
    TRAP = 7,
    MAX = 8,
}

/// <summary>
/// MAX shares 6 with ORANGE, so parsing 6 may give either name.
/// </summary>
public enum ItemQualityConstants
{
    WHITE = 1, /*白*/
    GREEN = 2, /*绿*/
    BLUE = 3, /*蓝*/
    PURPLE = 4, /*紫*/
    RED = 5, /*红*/
    ORANGE = 6, /*橙*/
    MAX = 6, /*条目类型的最大值*/
}
