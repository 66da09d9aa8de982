/*
 * Interop struct holding a count plus ten area ids, marshalled inline as a fixed ten-int array.
 */
using System.Runtime.InteropServices;

public struct G_TowerAreaList
{
    public int iCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public int[] iList;

    public G_TowerAreaList(int iParam)
    {
        iCount = 0;
        iList = new int[10];
    }
}
