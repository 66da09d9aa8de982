using UnityEngine;

/// <summary>
/// NONE is 0, so an unset value reads as NONE and the others run from 1 to 4.
/// </summary>
public enum CD_DATATYPE
{
    NONE = 0,

    SMITHING,  //铁匠铺
    BLACKSHOP, // 黑市
    MALLSHOP,  //商城
    FTNUMBERLEAVE, //附魔特惠
};

public struct CLI_Resource
{
    /// <summary>
    /// Null until assigned, since a struct does not create the array.
    /// </summary>
    public G_Resource[] reses;
}
