/*
 * Holds one tower checkpoint. It combines a static row that the constructor reads once from
 * ScriptInfo with live per-slot state from the server. The reward getters read other ScriptInfo or
 * FightTeamStructs tables, keyed by fields of that row, and pass on the lookup's 0 or non-zero
 * result, logging when it is 0. The SetInfo overloads overwrite the whole slot array or a single
 * slot and stamp m_iSaveOccupyTime with Time.realtimeSinceStartup. GetSlotLeftTime then subtracts
 * the seconds elapsed since that stamp from the server's iLeftTime. Slot queries accept ids 0 to
 * 5, checked by CheckSlotID.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 幻境 据点 数据
/// </summary>
public class TowerCheckpointData 
{
	/// <summary>
	/// In the checkpoint row's iSlot table, this value marks a slot with no prerequisite
	/// checkpoint; IsOpenedSlot treats such a slot as closed.
	/// </summary>
	public const int SLOT_CLOSE_FLAG = -1;	// slot 关闭标记
	private int m_iFloor = 0;
	private int m_iTreasureID = 0; // 宝箱状态
	/// <summary>
	/// Neighbour links walked by GetSideCPData; when null, preCPData and nextCPData return this
	/// object instead.
	/// </summary>
	private TowerCheckpointData m_preCPData ;
	private TowerCheckpointData m_nextCPData ;
	private G_TowerCheckPoint m_scrCheckpoint = new G_TowerCheckPoint();
	CMD_G_ElementTowerInfo m_netInfo = new CMD_G_ElementTowerInfo(0);
	/// <summary>
	/// One stamp per slot, in whole seconds of Time.realtimeSinceStartup, taken when that slot's
	/// server data was last applied; the index matches slotInfo.
	/// </summary>
	int[] m_iSaveOccupyTime = new int[6]; // 记住 占领时间
	List<CMD_G_TowerFightExample> m_fightExp = new List<CMD_G_TowerFightExample>();

	public TowerCheckpointData(int iCPID, int iFloor)
	{
		// A 0 result logs the id and returns early, so m_iFloor keeps its initial 0.
		if(ScriptInfo.G_GetTowerCheckPoint(iCPID,ref m_scrCheckpoint) == 0) 
		{
			Debug.LogError("error id = " + iCPID) ;
			return ;
		}

		m_iFloor = iFloor;
	}

	public int GetTowerArea(ref G_TowerArea pTA){
		int iBool = ScriptInfo.G_GetTowerArea(m_scrCheckpoint.iAreaID, ref pTA);
		if(iBool == 0) 
		{
			Debug.LogError("error area id = " + m_scrCheckpoint.iAreaID) ;
		}
		return iBool;
	}

	public G_TowerCheckPoint GetCheckPoint(){
		return m_scrCheckpoint;
	}

	/// <summary>
	/// Gets the help reward. name = slot_x_help_item_y
	/// </summary>
	/// <returns>The help reward.</returns>
	/// <param name="iSlotID">I slot I.</param>
	/// <param name="helpReward">Help reward.</param>
	public int GetHelpReward(int iSlotID, ref G_TowerHelpReward helpReward){
		// The 0-based slot id is shifted up by one before the lookup, so slot 0 is looked up as 1;
		// the error log prints the shifted id.
		iSlotID = iSlotID + 1;
		int iBool = ScriptInfo.G_GetTowerHelpReward(m_scrCheckpoint.iCPID, iSlotID, ref helpReward);
		if(iBool == 0) 
		{
			Debug.LogError("error cpid = " + m_scrCheckpoint.iCPID + " slotid = " + iSlotID) ;
		}
		return iBool;
	}

	public int GetPersonReward(ref G_AttributesReward personReward)
	{
		int iBool = ScriptInfo.G_GetAttributesReward(m_scrCheckpoint.iPersonRewardID, ref personReward);
		if(iBool == 0) 
		{
			Debug.LogError("error person reward id = " + m_scrCheckpoint.iPersonRewardID) ;
		}
		return iBool;
	}

	/// <summary>
	/// Gets the cur team reward.
	/// </summary>
	/// <returns>The cur team reward.</returns>
	/// <param name="teamReward">Team reward.</param>
	public int GetCurTeamReward(ref G_TowerTeamReward teamReward){
		// The current team reward is entry 0 of the checkpoint's team-reward group.
		int iNum = 0;
		return GetTeamReward(iNum, ref teamReward);
	}

	/// <summary>
	/// Gets the team reward.
	/// </summary>
	/// <returns>The team reward.</returns>
	/// <param name="iNum">I number.</param>
	/// <param name="teamReward">Team reward.</param>
	public int GetTeamReward(int iNum, ref G_TowerTeamReward teamReward){
		int iBool = ScriptInfo.G_GetTowerTeamReward(m_scrCheckpoint.iTeamRewardID, iNum, ref teamReward);
		if(iBool == 0) 
		{
			Debug.LogError("error teamid = " + m_scrCheckpoint.iTeamRewardID + " num = " + iNum) ;
		}
		return iBool;
	}

	/// <summary>
	/// Gets the product reward.
	/// </summary>
	/// <returns>The product reward.</returns>
	/// <param name="iSlotID">I slot I.</param>
	/// <param name="productReward">Product reward.</param>
	public int GetProductReward(int iSlotID, ref G_TowerProductReward productReward){
		// Same shift as GetHelpReward: slot 0 is looked up as product slot 1.
		iSlotID = iSlotID + 1;
		int iBool = ScriptInfo.G_GetTowerProductReward(m_scrCheckpoint.iProductID, iSlotID, ref productReward);
		if(iBool == 0) 
		{
			Debug.LogError("error product id  " + m_scrCheckpoint.iProductID+"slot id = " + iSlotID) ;
		}
		return iBool;
	}

	/// <summary>
	/// bFirst picks the first-win group over the normal-win one; the error log prints both ids
	/// whichever was used.
	/// </summary>
	public int GetWinReward(bool bFirst, ref G_CostRewardGroup costReward){
		int iBool = 0;
		if(bFirst){
			iBool = FightTeamStructs.G_GetCostRewardGroup(m_scrCheckpoint.iFirstWin, ref costReward);
		}else{
			iBool = FightTeamStructs.G_GetCostRewardGroup(m_scrCheckpoint.iNomalWin, ref costReward);
		}

		if(iBool == 0) 
		{
			Debug.LogError("error cpid = " + m_scrCheckpoint.iCPID + "iFirst = "+ m_scrCheckpoint.iFirstWin + "nomal:" + m_scrCheckpoint.iNomalWin) ;
		}
		return iBool;
	}

	/// <summary>
	/// Replaces the whole slot snapshot, so the following call restarts the clock of all six slots.
	/// </summary>
	public void SetInfo(CMD_G_ElementTowerInfo towerInfo){
		m_netInfo = towerInfo;
		SetOccupyTime(); // 进入打据点界面就记录下当前时间，这样方便之后计算时间
	}

	/// <summary>
	/// Sets the info.根据服务器返回的命令修改某据点的信息，包括占领据点，战斗据点，帮助据点
	/// </summary>
	/// <param name="elemFloor">Elem floor.</param>
	public void SetInfo(CMD_G_ElementFloor elemFloor){
		if(!CheckSlotID(elemFloor.iSlotID))
			return ;

		// Only this slot is replaced and only its stamp restarted; the other slots keep their
		// earlier reference time.
		m_netInfo.slotInfo[elemFloor.iSlotID] = elemFloor.slotInfo;

		SetOccupyTime(elemFloor.iSlotID);
	}

	public void SetInfo(CMD_G_ElementFloorOccupySuc occupySuc){
		if(!CheckSlotID(occupySuc.iSlot))
			return ;

		m_netInfo.slotInfo[occupySuc.iSlot] = occupySuc.slotInfo;

		SetOccupyTime(occupySuc.iSlot);
	}

	public void SetInfo(CMD_G_TowerFightExample tfe){
		// Records are appended in arrival order with no cap or de-duplication, and GetFightExp
		// hands out this same list object.
		m_fightExp.Add(tfe);
	}

	public void SetTreasure(int iTreasureID){
		m_iTreasureID = iTreasureID;
	}

	public List<CMD_G_TowerFightExample> GetFightExp(){
		return m_fightExp;
	}

	/// <summary>
	/// An empty slot (dwUser 0) or an invalid id gives 0. Otherwise the result is iLeftTime minus
	/// the seconds since the stamp: iLeftTime 300 stamped at 1000 s and read at 1090 s gives 210.
	/// The result goes negative once that time has run out.
	/// </summary>
	public int GetSlotLeftTime(int iSlotID){
		if(!CheckSlotID(iSlotID))
			return 0;

		if(m_netInfo.slotInfo[iSlotID].userInfo.dwUser == 0)
			return 0;

		return m_netInfo.slotInfo[iSlotID].iLeftTime - ((int)Time.realtimeSinceStartup -  m_iSaveOccupyTime[iSlotID]);
	}
	
	public int GetSlotLeftProtectTime(int iSlotID){
		G_TowerProductReward productReward = new G_TowerProductReward();
		GetProductReward(iSlotID, ref productReward);
		// Remaining occupy time plus PROTECT_TIME minus the slot's product iOccupyTime; e.g. with
		// PROTECT_TIME 600, iOccupyTime 3600 and 3000 s left, the result is 0.
		return TowerAreaData.PROTECT_TIME - productReward.iOccupyTime + GetSlotLeftTime(iSlotID);
	}

	/// <summary>
	/// whether the slot is my.
	/// </summary>
	/// <returns><c>true</c>, if my slot was ised, <c>false</c> otherwise.</returns>
	/// <param name="iSlotID">I slot I.</param>
	public bool IsMySlot(int iSlotID){
		if(!CheckSlotID(iSlotID))
			return false;

		if(m_netInfo.slotInfo[iSlotID].userInfo.dwUser == PlayerInfo.m_dwGameID){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the slot if it is mine.
	/// </summary>
	/// <param name="iSlotID">I slot I.</param>
	public void LostMySlot(int iSlotID){
		if(!CheckSlotID(iSlotID))
			return ;

		// Only the user id is cleared; the rest of the slot info stays and the slot's stamp
		// restarts.
		if(m_netInfo.slotInfo[iSlotID].userInfo.dwUser == PlayerInfo.m_dwGameID){
			m_netInfo.slotInfo[iSlotID].userInfo.dwUser = 0;

			SetOccupyTime(iSlotID);
		}
	}

	/// <summary>
	/// Finds my slot.
	/// </summary>
	/// <returns>The slot id, or -1 if none is mine.</returns>
	public int FindMySlot(){
		// Scans slots 0 to 5 in order and returns the first held by PlayerInfo.m_dwGameID.
		int iSlotID = -1;
		for(int i = 0; i < 6; i++)
		{
			if(m_netInfo.slotInfo[i].userInfo.dwUser == PlayerInfo.m_dwGameID){
				iSlotID = i;
				break ;
			}
		}

		return iSlotID;
	}

	public bool IsFriendSlot(int iSlotID, ref ElemTowerUserInfo userInfo){
		if(!CheckSlotID(iSlotID))
			return false;

		// userInfo is written before the checks, so for a valid id the caller gets the occupant
		// even when false comes back for an empty or non-friend slot.
		userInfo = m_netInfo.slotInfo[iSlotID].userInfo;
		if(userInfo.dwUser == 0 || !SocialData.IsFriend(userInfo.dwUser)){
			return false;
		}
		return true;
	}

	public bool IsAlreadyHelpd(int iSlotID){
		// An invalid id answers true, the same answer as a slot the player has already helped.
		if(!CheckSlotID(iSlotID))
			return true;

		uint[] arrHelp = m_netInfo.slotInfo[iSlotID].iHelpFriend;
		foreach(uint uID in arrHelp){
			if(uID == PlayerInfo.m_dwGameID){
				return true ;
			}
		}

		return false;
	}

	public bool IsFullHelp(int iSlotID){
		int iNum = GetAleadyHelpNum(iSlotID);
		if(iNum >= TowerAreaData.MAX_BE_HELPED_NUM)
		{
			return true ;
		}
		return false;
	}

	public int GetAleadyHelpNum(int iSlotID){
		// An invalid id counts as fully helped, which makes IsFullHelp return true.
		if(!CheckSlotID(iSlotID))
			return TowerAreaData.MAX_BE_HELPED_NUM;

		uint[] arrHelp = m_netInfo.slotInfo[iSlotID].iHelpFriend;
		int iNum = 0;
		foreach(uint uID in arrHelp){
			// Counts every non-zero id in iHelpFriend, wherever it sits in the array.
			if(uID != 0){
				iNum ++;
			}
		}

		return iNum ;
	}

	/// <summary>
	/// whether the slot is open.
	/// </summary>
	/// <returns><c>true</c>, if slot was opened, <c>false</c> otherwise.</returns>
	/// <param name="iSlotID">I slot I.</param>
	/// <param name="iPreCPID">I pre CPID.</param>
	public bool IsOpenedSlot(int iSlotID, ref int iPreCPID)
	{
		if(!CheckSlotID(iSlotID))
			return false;

		// iPreCPID is set to the row's entry before the checks, so it is filled in even when the
		// answer is false because that checkpoint is not passed.
		iPreCPID = GetSlotPreCPID(iSlotID);
		if(iPreCPID == SLOT_CLOSE_FLAG)
			return false;

		if(!TowerAreaData.IsCheckpointPass(iPreCPID))
			return false;

		return true;
	}

	public bool IsOpen(){
		// Both conditions must hold: the predecessor checkpoint is passed and the player's grade
		// reaches the area's iGrade.
		return IsPreCpPass() && IsGradeOk();
	}

	private bool IsGradeOk(){
		G_TowerArea towerArea = new G_TowerArea();
		GetTowerArea(ref towerArea);
		return TownMain.GetMasterInfo().iGrade >= towerArea.iGrade;
	}

	public bool IsPreCpPass(){
		// On floor 1 the prerequisite is the area row's iCPID field instead of the preceding id.
		if(m_iFloor == 1){
			G_TowerArea towerArea = new G_TowerArea();
			GetTowerArea(ref towerArea);

			return TowerAreaData.IsCheckpointPass(towerArea.iCPID);
		}

		// 只有当前区域的第一个据点前置据点为前一层区域据点
		return TowerAreaData.IsCheckpointPass(m_scrCheckpoint.iCPID - 1);
	}

	public bool IsPass(){
		return TowerAreaData.IsCheckpointPass(m_scrCheckpoint.iCPID);
	}

	public ElemTowerSlotInfo	GetSlotInfo(int iSlotID)
	{
		if(!CheckSlotID(iSlotID))
			return new ElemTowerSlotInfo();

		return m_netInfo.slotInfo[iSlotID];
	}
	
	public int iFloor
	{
		get {
			return m_iFloor;
		}
	}

	public int iCPID
	{
		get {
			return m_scrCheckpoint.iCPID;
		}
	}

	public int iAreaID
	{
		get {
			return m_scrCheckpoint.iAreaID;
		}
	}

	public bool bBoss
	{
		get {
			// bBoss is true only for rows whose iType is 1.
			return m_scrCheckpoint.iType == 1;
		}
	}
	
	public int  iTreasureID
	{
		get {
			return m_iTreasureID;
		}
	}
	
	
	public TowerCheckpointData	preCPData
	{
		get {
			// At either end of the chain this object itself is returned, so the result is never
			// null.
			return m_preCPData == null?this:m_preCPData;
		}
	}
	
	public TowerCheckpointData	nextCPData
	{
		get {
			return m_nextCPData == null?this:m_nextCPData;
		}
	}

	/// <summary>
	/// Gets the index of the side checkpoint data by slot.若左侧开发就返回左侧据点信息，若是右侧开发就返回右侧据点的信息，否则就返回自身
	/// </summary>
	/// <returns>The side CP data.</returns>
	/// <param name="iSide">I side.</param>
	public  TowerCheckpointData	GetSideCPData(int iSide)
	{
		// Walks |iSide| links, forward when iSide is positive and backward when negative, stopping
		// early at a null link; iSide 3 with only two successors returns the second.
		TowerCheckpointData cpData = this;
		if(iSide == 0) {
			return cpData;
		}

		if(iSide > 0){
			for(int i = 0; i < iSide; i++)
			{
				if(cpData.m_nextCPData == null)
					break ;

				cpData = cpData.m_nextCPData;
			}
		}
		else{ // iSide < 0
			for(int i = iSide; i < 0; i++)
			{
				if(cpData.m_preCPData == null)
					break ;

				cpData = cpData.m_preCPData;
			}
		}

		return cpData;
	}

	/// <summary>
	/// Gets the slot pre CPID.slot
	/// 参数从TowerBottomValue中定义，依次是左1，左2，右1，右2
	/// 如果iSlot = -1，那此SLOT未开启
	/// </summary>
	/// <returns>The slot pre CPID.</returns>
	/// <param name="iSlotID">I slot I.</param>
	int GetSlotPreCPID(int iSlotID)
	{
		// No bounds check here; IsOpenedSlot, its only caller, validates the id first.
		return m_scrCheckpoint.iSlot[iSlotID];
	}

	bool CheckSlotID(int iSlotID){
		// Valid ids are 0 to 5, matching the six entries of m_iSaveOccupyTime.
		if(iSlotID < 0 || iSlotID >= 6){
			Debug.LogError("error slot id = " + iSlotID) ;
			return false;
		}

		return true;
	}

	public static void ClearPreCPData(){
	}

	/// <summary>
	/// The default of -1 stamps all six slots with one shared time; any other id below the array
	/// length stamps only that slot.
	/// </summary>
	void SetOccupyTime(int iSlostID = -1){
		int time = (int)Time.realtimeSinceStartup;
		if(iSlostID == -1){
			for(int i = 0; i < m_iSaveOccupyTime.Length; i++)
				m_iSaveOccupyTime[i] = time;
		}
		else if(iSlostID < m_iSaveOccupyTime.Length){
			m_iSaveOccupyTime[iSlostID] = time;
		}
		else{
			Debug.LogError("error slot id = " + iSlostID) ;
		}
	}
}
