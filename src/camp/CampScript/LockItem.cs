/*
 * Models one locked map region as a clickable object and drives its unlock purchase. On start it
 * registers itself in MapLock.m_LockInfo under its region ID. A click checks adjacency and the
 * master's grade, then offers a gold or diamond price. The chosen callback checks the balance and
 * sends the unlock request through MapLock.SendRegionUnlock, and MapLock later calls DestroyLock
 * when the server confirms.
 */
using UnityEngine;

public class LockItem : MonoBehaviour {

    public int m_iLockID;

    private int m_iReType;
	// Use this for initialization
	void Start () {
        InitMapLock(m_iLockID);
	}

    /// <summary>
    /// A zero ID means the object covers no region, so it is destroyed without registering.
    /// Dictionary.Add throws if two LockItems share one nonzero ID.
    /// </summary>
    private void InitMapLock(int iLockID)
    {
        
        if(iLockID == 0)
        {
            Object.Destroy(gameObject);
            return;
        }
        MapLock.m_LockInfo.Add(iLockID, this);
    }


    /// <summary>
    /// Unlocking needs an unlocked neighbouring region first, then a master grade of at least
    /// iMaterL. If both hold, a gold-or-diamond choice opens, and its buttons call the two private
    /// handlers by name.
    /// </summary>
    void OnClick()
    {
        if (bCanUnlock)
        {
            G_RegionResource regionResource = new G_RegionResource();
            ScriptInfo.GetRegionResource(m_iLockID, ref regionResource);
            if (TownMain.GetMasterInfo().iGrade < regionResource.iMaterL)
            {
                MessageBox.Show(MessageBox.MB.OK,"领主等级达到"  + regionResource.iMaterL + "级开启");
                return;
            }
            // The region table's cost fields are negated before display, so a stored iNum1 of -500
            // is offered as a gold price of 500.
            SelectBox.CreateBuyRegion(-regionResource.iNum1, -regionResource.iNum2, gameObject, "ClickGoldOpen", gameObject, "ClickDiamondOpen");
        }
        else
        {
            MessageBox.Show(MessageBox.MB.OK, "请先解锁邻接区域");
        }
    }
    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so removing the dictionary entry right
    /// after it still leaves the map consistent for later lookups.
    /// </summary>
    public void DestroyLock()
    {
        Object.Destroy(gameObject);
        MapLock.m_LockInfo.Remove(m_iLockID);
    }

    public int iReType { get { return  m_iReType; } }

    /// <summary>
    /// True only if some nonzero linked region has no entry in m_LockInfo, meaning it is already
    /// unlocked. For links {3,5} where only 3 is still locked, the loop breaks at 5 and the result
    /// is true. A region with no links returns false.
    /// </summary>
    public bool bCanUnlock
    {
        get
        {
            G_RegionList regionList = new G_RegionList();
            ScriptInfo.GetRegionLink(m_iLockID, ref regionList);
            int index = 0;
            for(index = 0; index<regionList.iNum; index++)
            {
                if (!MapLock.m_LockInfo.ContainsKey(regionList.iRegionList[index]) && regionList.iRegionList[index] != 0)
                    break;
            }
            if (index == regionList.iNum)
                return false;

            return true;
        }
    }
    /// <summary>
    /// Builds a one-entry shortage request for the negated gold cost. The unlock is sent with
    /// iItemID1 as its type only when CalcLackResource reports enough gold.
    /// </summary>
    private void ClickGoldOpen()
    {
        G_RegionResource regionResource = new G_RegionResource();
        ScriptInfo.GetRegionResource(m_iLockID, ref regionResource);
        LackRes[] lackRes = new LackRes[1];
        lackRes[0].iType = (int)enumLackType.enumLackType_MasterItem;
        lackRes[0].iID = (int)enumMasterItem.enumMasterItem_Gold;
        lackRes[0].iCount = -regionResource.iNum1;
        if (MasterData.CalcLackResource(ref lackRes, true))
        {
            MapLock.SendRegionUnlock(m_iLockID, regionResource.iItemID1);
        }
    }
    /// <summary>
    /// Works the same way as the gold path, but uses the diamond cost and iItemID2.
    /// </summary>
    private void ClickDiamondOpen()
    {
        G_RegionResource regionResource = new G_RegionResource();
        ScriptInfo.GetRegionResource(m_iLockID, ref regionResource);
        LackRes[] lackRes = new LackRes[1];
        lackRes[0].iType = (int)enumLackType.enumLackType_MasterItem;
        lackRes[0].iID = (int)enumMasterItem.enumMasterItem_Diamond;
        lackRes[0].iCount = -regionResource.iNum2;
        if (MasterData.CalcLackResource(ref lackRes, true))
        {
            MapLock.SendRegionUnlock(m_iLockID, regionResource.iItemID2);
        }
    }
}
