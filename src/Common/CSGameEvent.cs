/*
 * A value struct carrying a type, an ID and a count, all set by its constructor.
 */
using UnityEngine;

public struct LackRes
{
    public int iType;
    public int iID;
    public int iCount;

    public LackRes(int type, int id, int count)
    {
        iType = type;
        iID = id;
        iCount = count;
    }
}
