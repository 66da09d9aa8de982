/*
 * Keeps the client's pet collection in the static dictionary m_PetData, keyed by pet index,
 * applies server pet messages to it and sends pet requests. Start registers the message ids, and
 * HandleNetMsg routes each incoming message by main and sub id to a Rec handler. Each handler
 * decodes the bytes with Converter.Bytes2Struct, updates PetBaseInfo entries, the master record
 * through TownMain.GetMasterInfo/SetMasterInfo, or the pet and worker models. The static Send
 * methods build request structs stamped with PlayerInfo.m_dwGameID. Two replies rely on values
 * stored by the matching request: RecPetTrainSuc reads m_iProductType from SendPetTrain, and
 * RecPetRename reads m_strNewName from SendNewName.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class PetMain : GameMsgHandler
{
	private const int m_iBornGrade = 1;
	public AudioClip m_audioPetUpgrade;
	private int m_iPetFeildMapID;

    /// <summary>
    /// Set in Start and cleared on the first Update, so the fight pet model is placed once, using
    /// whatever pets m_PetData already holds; the dictionary is static and outlives any one
    /// instance.
    /// </summary>
    private bool m_bNeedUpdate;
	void Start()
	{
		RegisterNetMsg();
		m_bNeedUpdate = true;
	}

	void Update()
	{
		if (m_bNeedUpdate)
		{
			m_bNeedUpdate = false;
			// GetFightPet returns null when no pet has iFightState 1, and then no model is
			// changed.
			PetBaseInfo fightPetInfo = GetFightPet();
			if (fightPetInfo != null)
				PetModel.ChangeFightPet(iPetFeildMapID, fightPetInfo.iPetID);
		}
	}
	/// <summary>
	/// Builds a fixed sample pet at index 1 with grade 2 and 100 xp and adds it to m_PetData; Add
	/// throws if index 1 is already present.
	/// </summary>
	void GetTextPet()
	{
		PetBaseInfo pInfo = new PetBaseInfo();
		CMD_G_PetInfo cpInfo = new CMD_G_PetInfo();
		cpInfo.iFight = 0;
		cpInfo.iGrade = 2;
		cpInfo.iIndex = 1;
		cpInfo.iLastTime = 0;
		cpInfo.cName = System.Text.UTF8Encoding.UTF8.GetBytes("测试宠物鲁胡狗");
		cpInfo.iPetID = 1;
		cpInfo.iStatus = 0;
		cpInfo.iXp = 100;
		pInfo.Born(cpInfo);
		m_PetData.Add(cpInfo.iIndex, pInfo);
	}

	void RegisterNetMsg()
	{
		// Every pet event id must be registered here to reach HandleNetMsg; the pet list itself
		// arrives under the enter-environment main id below.
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_BORN_OVER);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_BORN_SUC);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_SUC);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_OVER);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_NEW_NAME);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FIGHT);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RENBORN_DATA);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RELEASE);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_REBORN_REPLACE_SUC);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_SEEPD_DAIMOD);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_DATA_ERROR);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_DB_DATA_ERROR);
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_HUNGER_DEGREE);     // 宠物喂食成功
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_GROW_FINISH);     // 宠物洗练成功
		RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FEED_REFRESH);     // 宠物更新

        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PET_INFO);
	}
	/// <summary>
	/// Both ids are cast to CMD_GAME, so main and sub ids share one enum; unknown ids fall through
	/// to the default branches.
	/// </summary>
	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		switch ((CMD_GAME)netData.dwMainID)
		{
            case CMD_GAME.MAIN_G_ENTER_ENV:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_PET_INFO:
                        RecPetInfo(netData.byteData);
                        break;
                    default:
                        break;
                }
				break;
            
			case CMD_GAME.MAIN_G_PET_EVENT_CITY:
				switch ((CMD_GAME)netData.dwSubID)
				{
					case CMD_GAME.SUB_G_PET_BORN_SUC:                  // 宠物孵化中
						RecPetBornSuc(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_BORN_OVER:                 // 宠物孵化完成
						RecPetBornOver(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_FIGHT:                     // 宠物战斗状态切换
						RecPetFight(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_TRAIN_SUC:                 // 宠物培训成功
						RecPetTrainSuc(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_TRAIN_OVER:                 // 宠物培训完成
						RecPetTrainOver(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_NEW_NAME:                   // 宠物更名
						RecPetRename(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_RELEASE:                   //宠物放生
						RecPetFree(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_TRAIN_SEEPD_DAIMOD:        //宠物钻石加速
						RecPetTrainSpeedDaimod(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_DATA_ERROR:                //脚本出错
						Toast.Show("服务器宠物脚本数据错误", null, "DynamicPrefabs/UIToast/Toast");
						break;
					case CMD_GAME.SUB_G_PET_DB_DATA_ERROR:                //服务器数据库错误
						Toast.Show("服务器数据库错误", null, "DynamicPrefabs/UIToast/Toast");
						break;
					case CMD_GAME.SUB_G_PET_HUNGER_DEGREE:     // 宠物喂食成功
						RecPetFeedSuc(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_GROW_FINISH:     // 宠物洗练成功
						RecPetWashSuc(netData.byteData);
						break;
					case CMD_GAME.SUB_G_PET_FEED_REFRESH:     // 宠物更新
						RecPetFullDegressUpdate(netData.byteData);
						break;
					default:
						break;
				}
				break;
			default:
				break;
		}
		// Runs after every message that reaches this handler, including unhandled sub ids, so the
		// pet window redraws from the updated m_PetData.
		MasterWnd.UpdateDisplay<WndPet>(null);
	}
	#region  Recv

	#region RecPetBornSuc
	private void RecPetBornSuc(byte[] bData)
	{
		// The server sends the player's new gold and diamond totals, which replace the master
		// values rather than being subtracted from them.
		CMD_G_PetBornSuc data = Converter.Bytes2Struct<CMD_G_PetBornSuc>(bData);
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iGold = data.iGold;
		master.iDiamond = data.iDiamod;

		TownMain.SetMasterInfo(master);

		PetBaseInfo petData = new PetBaseInfo();
		// The pet starts from the reply's data plus the static m_iBornTime; GetBorningPet later
		// finds it through iBaseState 1.
		petData.Born(ref data, m_iBornTime);
		Debug.Log("pet count :" + m_PetData.Count);
		// Dictionary.Add throws if this index is already in m_PetData.
		m_PetData.Add(data.iIndex, petData);
		Debug.Log(data.iIndex);
	}
	#endregion

	#region RecPetBornOver
	private void RecPetBornOver(byte[] bData)
	{
		CMD_G_PetBornOver data = Converter.Bytes2Struct<CMD_G_PetBornOver>(bData);
		if (m_PetData.ContainsKey(data.iIndex))
		{
			// Base state 0 is neither 1, which GetBorningPet looks for, nor 2, which GetTrainPet
			// looks for, so the pet drops out of both lookups.
			m_PetData[data.iIndex].SetBaseState(0,0);

			ChatMessage.UserTipsPetReceive(m_PetData[data.iIndex].strName);
		}
		else
			Debug.LogWarning(data.iIndex);
	}
	#endregion
	#region  RecPetTrainSuc
	private void RecPetTrainSuc(byte[] bData)
	{
		CMD_G_PetTrainSuc iData = Converter.Bytes2Struct<CMD_G_PetTrainSuc>(bData);
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		if (m_PetData.ContainsKey(iData.iIndex))
		{
			G_PetField gStudyData = new G_PetField();
			// m_iProductType holds the train type from the most recent SendPetTrain, so the
			// duration and worker cost come from that request's field record.
			ScriptInfo.GetPetField(m_iProductType, ref gStudyData);
			// State 2 marks the pet as training for GetTrainPet, with the record's iTime as the
			// duration.
			m_PetData[iData.iIndex].SetBaseState(2, gStudyData.iTime);
			BuildingModel tBModel = BuildingManager.GetBuildingData(11).buildingModel;
			PetModel.ChangeTrainPet(tBModel.m_iMapID, m_PetData[iData.iIndex].iPetID);
			Debug.LogWarning(iData.iWorker + ":" + m_iProductType);
			// The worker count is passed negated from the field record; building 11's model is the
			// workplace, and the same id is passed to WorkerMain.RecoverWorker when training ends.
			WorkerMain.StartWork(tBModel, master.iMaxWorker, -gStudyData.iWorker, E_WorkerMainState.eTrainPet,E_GoToWorkType.eNomal);
		}
		else
		{
			Debug.LogWarning("err index = " + iData.iIndex);
		}
		// Worker and food totals are applied even when the index is not found, since the server
		// has already charged them.
		master.iWorker = iData.iWorker;
		master.iFood = iData.iFood;
		TownMain.SetMasterInfo(master);
	}
	#endregion
	#region  RecPetTrainOver
	private void RecPetTrainOver(byte[] bData)
	{
		CMD_G_PetTrainOver iData = Converter.Bytes2Struct<CMD_G_PetTrainOver>(bData);
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iGold = iData.iGold;
		master.iCiviliNum = iData.iCivil;
		master.iDiamond = iData.iDiamod;
		master.iWorker = iData.iWorker;
		master.iCiviliGrade = iData.iCivilGrade;
		TownMain.SetMasterInfo(master);

		// The old grade must be read before SetGradeXp below overwrites it. For example, a pet at
		// grade 3 with a reply grade of 4 plays the upgrade sound and posts a tip; a reply grade
		// of 3 does neither.
		PetBaseInfo petData = m_PetData[iData.iIndex];
		if (petData.iGrade < iData.iGrade)
		{
			if (m_audioPetUpgrade != null)
			{
				AudioMain.PlaySoundAudio(m_audioPetUpgrade, 0);
			}
			ChatMessage.UserTipsPetUpgrade(petData.strName, iData.iGrade);
		}
		petData.SetGradeXp(iData.iGrade, iData.iXp);
		// Returning to base state 0 ends training, so GetTrainPet no longer returns this pet.
		petData.SetBaseState(0,0);

		// Releases the workers from building 11 that RecPetTrainSuc sent to work there.
		WorkerMain.RecoverWorker(11);
		PetModel.GoHome();
	}
	#endregion
	#region RecPetRename
	private void RecPetRename(byte[] bData)
	{
		CMD_G_PetRename iData = Converter.Bytes2Struct<CMD_G_PetRename>(bData);
		// The new name comes from m_strNewName, stored by the last SendNewName call; the reply
		// supplies only the index.
		m_PetData[iData.iIndex].SetName(m_strNewName);
	}
	#endregion
	#region  RecPetFight
	private void RecPetFight(byte[] bData)
	{
		CMD_G_PetFight iData = Converter.Bytes2Struct<CMD_G_PetFight>(bData);
		// iIndex1 is the pet that becomes the fighter and iIndex2 the one that stops; either may
		// be absent from m_PetData and is then skipped.
		if (m_PetData.ContainsKey(iData.iIndex1))
			m_PetData[iData.iIndex1].SetFightState(1);
		if (m_PetData.ContainsKey(iData.iIndex2))
			m_PetData[iData.iIndex2].SetFightState(0);
		// With a fighter present its model is shown on map 10; otherwise the pet model is sent
		// home.
		if (m_PetData.ContainsKey(iData.iIndex1))
			PetModel.ChangeFightPet(10, m_PetData[iData.iIndex1].iPetID);
		else
			PetModel.GoHome();
	}
	#endregion
	private void RecPetInfo(byte[] bData)
	{
        // Cleared first because this message carries the whole pet list; without it, Add below
        // would throw on indexes already held.
        m_PetData.Clear();
		// Decodes the byte array as consecutive CMD_G_PetInfo records starting at offset 0.
		CMD_G_PetInfo[] pets = Converter.Bytes2Structs<CMD_G_PetInfo>(bData, 0);
		foreach (CMD_G_PetInfo one in pets)
		{
			PetBaseInfo petData = new PetBaseInfo();
			petData.Born(one);
			m_PetData.Add(one.iIndex, petData);
		}
		PetBaseInfo fightPetInfo = GetFightPet();
		if(fightPetInfo!=null)
			PetModel.ChangeFightPet(iPetFeildMapID, fightPetInfo.iPetID);

	}

	/// <summary>
	/// A stored value of 0 counts as unset and becomes 11, so the map id is never 0.
	/// </summary>
	private int iPetFeildMapID
	{
		get
		{
			if(m_iPetFeildMapID==0)
				m_iPetFeildMapID = 11;
			return m_iPetFeildMapID;
		}
	}
	private void RecPetFree(byte[] bData)
	{
		CMD_G_PetRelease iData = Converter.Bytes2Struct<CMD_G_PetRelease>(bData);
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iGold = iData.iGold;
		TownMain.SetMasterInfo(master);
		// Dictionary.Remove returns false rather than throwing when the index is not present.
		m_PetData.Remove(iData.iIndex);
		PetModel.GoHome();
		Toast.Show("宠物发生成功！", null, "DynamicPrefabs/UIToast/Toast");
	}
	private void  RecPetTrainSpeedDaimod(byte[] bData)
	{
		// The server states the diamond cost; nothing is charged until the player confirms.
		CMD_G_PetTrainSpeedDiamod iData = Converter.Bytes2Struct<CMD_G_PetTrainSpeedDiamod>(bData);
		string strNeedDia = "消耗钻石:" + iData.iNeedDiamod;
		// On confirm the message box is given this GameObject, the method name SendPetTrainSpeed
		// and the pet index as its argument.
		MessageBox.Show(MessageBox.MB.CONFIRM, strNeedDia, this.gameObject, "SendPetTrainSpeed", iData.iIndex);
	}

	// 洗练成功
	private void RecPetWashSuc(byte[] bData)
	{
		CMD_G_PetGrowOver iData = Converter.Bytes2Struct<CMD_G_PetGrowOver>(bData);
		PetBaseInfo petData = null;
		// The new aptitude value replaces the old one; an unknown index is only logged.
		if (m_PetData.TryGetValue(iData.iIndex, out petData) == true)
		{
			petData.SetAptitude(iData.iQualify);
		}
		else
		{
			Debug.LogError("error pet id = ");
		}
	}

	// 宠物喂食成功
	private void RecPetFeedSuc(byte[] bData)
	{
		// One reply carries the pet's hunger, grade and xp and the player's diamond and food
		// totals.
		CMD_G_PetHungerOver iData = Converter.Bytes2Struct<CMD_G_PetHungerOver>(bData);
		PetBaseInfo petData = null;
		if (m_PetData.TryGetValue(iData.iIndex, out petData) == true)
		{
			petData.SetPetFullDegress(iData.iHunger);
			petData.SetGradeXp(iData.iGrade, iData.iXp);
		}
		else
		{
			Debug.LogError("error pet index = ");
		}

		// Master totals are applied whether or not the pet was found.
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iDiamond = iData.iDiamod;
		master.iFood = iData.iFood;
		TownMain.SetMasterInfo(master);
	}

	// 宠物饱食度更新
	private void RecPetFullDegressUpdate(byte[] bData)
	{
		CMD_G_PetHungerRefresh iData = Converter.Bytes2Struct<CMD_G_PetHungerRefresh>(bData);

		PetBaseInfo petData = null;
		if (m_PetData.TryGetValue(iData.iIndex, out petData) == true)
		{
			// Applies only the hunger value; grade and xp stay as they are, unlike RecPetFeedSuc.
			petData.SetPetFullDegressUpdate(iData.iHunger);
		}
		else
		{
			Debug.LogError("error pet id = ");
		}
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iDiamond = iData.iDiamod;
		TownMain.SetMasterInfo(master);
	}
	#endregion
	#region Send
	/// <summary>
	/// Instance method with one int argument, matching the name and argument handed to MessageBox
	/// in RecPetTrainSpeedDaimod; it forwards to the static sender.
	/// </summary>
	void SendPetTrainSpeed(int iPetIndex)
	{
		SendPetSpeedTrain(iPetIndex);
	}
	#endregion

	#region SendPetHatch
	public static void SendPetHatch(int iEggID, int iHatchType)
	{
		// Each Send method builds a request struct stamped with the player's game id, serialises
		// it with Converter.Struct2Bytes and sends it under the pet event main id.
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_BORN_REQUEST + "|egg = " + iEggID + "|type =" + iHatchType);
		CMD_G_PetBornRequest iData = new CMD_G_PetBornRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iEggID = iEggID;
		iData.iType = iHatchType;

		byte[] bData = Converter.Struct2Bytes<CMD_G_PetBornRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_BORN_REQUEST);
	}
	#endregion
	#region  SendPetTrain
	public static void SendPetTrain(int iPetIndex, int iTrainID)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_TRAIN_REQUEST + "|iTrainID = " + iTrainID);
		CMD_G_PetTrainRequest iData = new CMD_G_PetTrainRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		iData.iTrainType = iTrainID;

		byte[] bData = Converter.Struct2Bytes<CMD_G_PetTrainRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_REQUEST);
		// Stored after sending and read by RecPetTrainSuc; if two training requests go out before
		// a reply, the later type wins.
		m_iProductType = iTrainID;
	}
	#endregion
	#region  SendPetSpeedTrain
	public static void SendPetSpeedTrain(int iPetIndex)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_TRAIN_SEEPD + "|iPetIndex = " + iPetIndex);
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_SEEPD);
	}
	#endregion
	#region  SendPetChangeQ
	public static void SendPetChangeQ(int iPetIndex)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_REBORN_REPLACE + "|iPetIndex = " + iPetIndex);
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_REBORN_REPLACE);
	}
	#endregion
	#region m_strNewName
	/// <summary>
	/// Holds the last requested name until the server's rename reply, which RecPetRename applies.
	/// </summary>
	static public string m_strNewName = String.Empty;
	public static void SendNewName(int iPetIndex, string strNewName)
	{
		m_strNewName = strNewName;
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_RENAME_REQUEST + "|strNewName = " + strNewName);
		CMD_G_PetRenameRequest iData = new CMD_G_PetRenameRequest();
		// The name field is fixed at 32 bytes; shorter names leave the remaining bytes zero.
		iData.iName = new byte[32];
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bPetName = System.Text.UTF8Encoding.UTF8.GetBytes(strNewName);
		Debug.Log(bPetName.Length + ":" + iData.iName.Length);
		// UTF-8 bytes are copied up to 32. For example, a 10-character name of 3-byte characters
		// takes 30 bytes and fits; a 12-character one takes 36 and only the first 32 bytes are
		// sent.
		Array.Copy(bPetName, iData.iName, Math.Min(bPetName.Length, iData.iName.Length));
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRenameRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RENAME_REQUEST);
	}
	#endregion
	#region  SendPetFight
	public static void SendPetFight(int iPetIndex)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_FIGHT_REQUEST + "|iPetIndex = " + iPetIndex);
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FIGHT_REQUEST);
	}
	#endregion

	public static void SendPetEndFight(int iPetIndex)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_FIGHT_CANCEL + "|iPetIndex = " + iPetIndex);
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FIGHT_CANCEL);

	}
	#region SendPetNewBorn
	public static void SendPetNewBorn(int iPetIndex, int iPropID)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_REBORN_REQUEST + "|iPetIndex = " + iPetIndex);
		CMD_G_PetReborn iData = new CMD_G_PetReborn();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		iData.iStoneID = iPropID;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetReborn>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_REBORN_REQUEST);
	}
	#endregion
	#region  SendPetFree
	public static void SendPetFree(int iPetIndex)
	{
		Debug.Log("Send " + CMD_GAME.SUB_G_PET_RELEASE_REQUEST + "|iPetIndex = " + iPetIndex);
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);

		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RELEASE_REQUEST);
	}
	#endregion
	// 宠物饱食度
	public static void SendPetFeed(int iPetIndex, int iWashType)
	{
		// The caller's iWashType is sent as the request's iType.
		CMD_G_PetHungerRequest iData = new CMD_G_PetHungerRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		iData.iType = iWashType;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetHungerRequest>(iData);
		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FEED_REQUEST);
	}

	// 宠物洗练
	public static void SendPetWash(int iPetIndex)
	{
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);
		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_GROW_REQUEST);
	}

	// 饱食度刷新
	public static void SendPetFeedRefresh(int iPetIndex)
	{
		CMD_G_PetRequest iData = new CMD_G_PetRequest();
		iData.dwUserID = PlayerInfo.m_dwGameID;
		iData.iIndex = iPetIndex;
		byte[] bData = Converter.Struct2Bytes<CMD_G_PetRequest>(iData);
		// The request uses SUB_G_PET_FEED_REFRESH, the same sub id the server's refresh reply
		// arrives under.
		HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FEED_REFRESH);
	}

	/// <summary>
	/// Empties the static collection shared by every PetMain instance and the static lookups below.
	/// </summary>
	public static void ClearPetData()
	{
		m_PetData.Clear();
	}
	private static int m_iBornTime = 0;
	private static int m_iProductType = 0;

	/// <summary>
	/// Reused on every GetEggData call, so callers share one dictionary that the next call clears
	/// and refills.
	/// </summary>
	static Dictionary<int, CMD_G_ItemData> m_EggData = new Dictionary<int, CMD_G_ItemData>();
	static Dictionary<int, PetBaseInfo> m_PetData = new Dictionary<int, PetBaseInfo>();
	//========get/set================
	public static Dictionary<int, PetBaseInfo> petData
	{
		get { return m_PetData; }
	}
	public static GameObject m_curWindow = null;
	public static void CreateWindow(string strPrafName)
	{
		// Any open window is destroyed before the next loads, so at most one is tracked.
		if (m_curWindow)
		{
			GameObject.Destroy(m_curWindow);
			m_curWindow = null;
		}
		AssetBundleLoader.AddChild(GameObject.Find("PanelUI"), strPrafName, null,
			delegate(GameObject go)
			{
				// m_curWindow is set only when the loader invokes this delegate, and stays null
				// until then.
				m_curWindow = go;
			});
	}
	public static Dictionary<int, CMD_G_ItemData> GetEggData()
	{
		// Rebuilds egg counts from the bag: each bag entry whose item table type is egg is added
		// under its item id.
		m_EggData.Clear();
		// Bag values are stored boxed as ValueType and unboxed to CMD_G_ItemData in the loop.
		Dictionary<long, ValueType> bagMap = PlayerData.MyData.GetDict((int)enPlayerData.MSC_DATA_TYPE_ITEM);
		foreach (CMD_G_ItemData val in bagMap.Values)
		{
			G_ItemBase itemBase = new G_ItemBase();
			ScriptInfo.GetItemBase(val.iID, ref itemBase);
			if (itemBase.iTID == (int)enItemType.ITEM_TABLE_EGG)
			{
				if (m_EggData.ContainsKey(val.iID))
				{
					// CMD_G_ItemData is a value type, so the count is changed on a copy that
					// replaces the stored entry. For example, two bag stacks of one egg id with
					// counts 3 and 2 become one entry with count 5.
					CMD_G_ItemData iData = m_EggData[val.iID];
					m_EggData.Remove(val.iID);
					iData.iCount += val.iCount;
					m_EggData.Add(val.iID, iData);
				}
				else
				{
					m_EggData.Add(val.iID, val);
				}
			}
		}
		return m_EggData;
	}

	public static bool GetStoneNomal(ref int iStoneID)
	{
		G_ValueRange gRange = new G_ValueRange();
		// Range entry 709 supplies the stone item id in fMinVal; iIndex 0 means no entry was
		// found.
		ScriptInfo.GetValueRange(709, ref gRange);
		Debug.Log(gRange.iIndex + ":" + gRange.fMinVal);
		if (gRange.iIndex != 0)
		{
			// iStoneID is set whenever the entry exists, even if the player holds none and false
			// is returned.
			iStoneID = (int)gRange.fMinVal;
			List<CMD_G_ItemData> iData = new List<CMD_G_ItemData>();
			MasterItem.SearchItemData(iStoneID, iData);
			Debug.Log(iData.Count);
			if (iData.Count != 0)
				return true;
			else
				return false;
		}
		else
		{
			return false;
		}
	}
	public static bool GetStoneAdvance(ref int iStoneID)
	{
		G_ValueRange gRange = new G_ValueRange();
		// Same lookup as GetStoneNomal, using range entry 710.
		ScriptInfo.GetValueRange(710, ref gRange);
		if (gRange.iIndex != 0)
		{
			iStoneID = (int)gRange.fMinVal;
			List<CMD_G_ItemData> iData = new List<CMD_G_ItemData>();
			MasterItem.SearchItemData(iStoneID, iData);
			if (iData.Count != 0)
				return true;
			else
				return false;
		}
		else
		{
			return false;
		}
	}
	public static bool GetNameCard(ref int iCardID)
	{
		G_ValueRange gRange = new G_ValueRange();
		// Same lookup using range entry 708; unlike the stone lookups, the id is reset to 0 when
		// the entry is missing.
		ScriptInfo.GetValueRange(708, ref gRange);
		if (gRange.iIndex != 0)
		{
			iCardID = (int)gRange.fMinVal;
			List<CMD_G_ItemData> iData = new List<CMD_G_ItemData>();
			MasterItem.SearchItemData(iCardID, iData);
			if (iData.Count != 0)
				return true;
			else
				return false;
		}
		else
		{
			iCardID = 0;
			return false;
		}
	}

	/// <summary>
	/// Returns the first pet in dictionary order with iFightState 1, or null when there is none.
	/// </summary>
	public static PetBaseInfo GetFightPet()
	{
		PetBaseInfo info = null;
		foreach (var pet in m_PetData.Values)
		{
			if (pet.iFightState == 1)
			{
				info = pet;
				break;
			}
		}
		return info;
	}
	/// <summary>
	/// Returns the first pet with base state 2, set by RecPetTrainSuc, or null.
	/// </summary>
	public static PetBaseInfo GetTrainPet()
	{
		PetBaseInfo info = null;
		foreach (var pet in m_PetData.Values)
		{
			if (pet.iBaseState == 2)
			{
				info = pet;
				break;
			}
		}
		return info;
	}

    public static PetBaseInfo GetBorningPet()
    {
        PetBaseInfo info = null;
        foreach (var pet in m_PetData.Values)
        {
            if (pet.iBaseState == 1)//孵化中
            {
                info = pet;
                break;
            }
        }
        return info;
    }

	/// <summary>
	/// Read from range entry 706 on every access, with fMaxVal truncated to int.
	/// </summary>
	public static int iMaxPetNum
	{
		get
		{
			G_ValueRange gRange = new G_ValueRange();
			ScriptInfo.GetValueRange(706, ref gRange);
			return (int)gRange.fMaxVal;
		}
	}

    void OnDestroy()
    {
        // Drops this handler's network registrations so messages stop reaching a destroyed object.
        UnregisterNetEventSelf();
    }
	/// <summary>
	/// Returns the highest grade among pets of the given type, or 0 when there is none; pets with
	/// grade 0 or lower never raise the result.
	/// </summary>
	public static int GetMaxGrade(int iPetType)
	{
		int grade=0;
		foreach (var pet in m_PetData.Values)
		{
			if (pet.GetPetType() == iPetType && pet.iGrade>grade)
			{
				grade = pet.iGrade;
			}
		}
		return grade;
	}
}
