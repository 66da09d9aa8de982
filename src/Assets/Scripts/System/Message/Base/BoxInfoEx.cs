/// <summary>
/// Pairs an int map ID with a CityObject in one value.
/// </summary>
public struct BoxInfoEx
{
    public int iMapID;                   //门ID
    public CityObject cityObject;
}
