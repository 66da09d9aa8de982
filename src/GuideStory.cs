/*
 * Finds and plays scripted story dialogs tied to task and battle triggers. Each trigger method
 * asks FindStroyScript for a block of the cached Chapter-1 script whose trigger tag and numbers
 * match. CreateStory then parses that block into dialog lines and an after-action and hands them
 * to GuideDialog.Show. Blocks sit between <-- and --> and start with an @ tag followed by numbers.
 * A block may carry extra @ conditions and an optional $ line naming an action from dictTodo.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class GuideStory
{
	public struct Dialog
	{
		public string Role;
		public string Content;
	}
	/// <summary>
	/// Each name matches its dictCond key and its @ tag in the script, because FindStroyScript
	/// searches for "@" plus the enum name.
	/// </summary>
	public enum Cond
	{
		none		= 0,

		触发任务	= 0x1,
		接受任务	= 0x2,
		进行任务	= 0x4,
		达成任务	= 0x8,
		提交任务	= 0x10,
		战斗开始	= 0x20,
		战斗胜利	= 0x40,
		战斗失败	= 0x80,
		战斗平局	= 0x100,
		片头动画	= 0x200,
		开场对话	= 0x400,
	}

	static string currChapter;
	static string storyContent;

	public static readonly Dictionary<string,Cond> dictCond = new Dictionary<string, Cond>{
		{"触发任务",Cond.触发任务},
		{"接受任务",Cond.接受任务},
		{"进行任务",Cond.进行任务},
		{"达成任务",Cond.达成任务},
		{"提交任务",Cond.提交任务},
		{"战斗开始",Cond.战斗开始},
		{"战斗胜利",Cond.战斗胜利},
		{"战斗失败",Cond.战斗失败},
		{"战斗平局",Cond.战斗平局},
		{"片头动画",Cond.片头动画},
		{"开场对话",Cond.开场对话},
	};

	/// <summary>
	/// Maps the keyword on a block's $ line to what GuideDialog does once the dialog ends.
	/// </summary>
	public static readonly Dictionary<string,GuideDialog.AfterDlg> dictTodo = new Dictionary<string, GuideDialog.AfterDlg>{
		{"引导任务",GuideDialog.AfterDlg.GuideTask},
		{"提示任务",GuideDialog.AfterDlg.PromptTask},
		{"引导执行任务",GuideDialog.AfterDlg.GuidePerformTask},
		{"提示执行任务",GuideDialog.AfterDlg.PromptPerformTask},
		{"引导完成任务",GuideDialog.AfterDlg.GuideFinishTask},
		{"提示完成任务",GuideDialog.AfterDlg.PromptFinishTask},
		{"引导领取任务",GuideDialog.AfterDlg.GuideTaskReward},
		{"提示领取任务",GuideDialog.AfterDlg.PromptTaskReward},
		{"启动战斗",GuideDialog.AfterDlg.StartBattle},
		{"开启功能",GuideDialog.AfterDlg.UnlockFunction},
		{"开场战斗动画",GuideDialog.AfterDlg.OpeningBattleAnimation},
		{"创建角色",GuideDialog.AfterDlg.CreateRole},
		{"进入副本",GuideDialog.AfterDlg.EnterDuplicate},

	};

	/// <summary>
	/// Reads, decompresses and caches one chapter file from the story folder under
	/// persistentDataPath. The file is reloaded only when another chapter is requested or the cache
	/// is empty.
	/// </summary>
	static string ReadChatperByName(string strChatper)
	{
		string strPath = Application.persistentDataPath + "/story/";

		if(currChapter!=strChatper || string.IsNullOrEmpty(storyContent)) {
			currChapter = strChatper;
			storyContent = Encoding.UTF8.GetString( CLZF2.DllDecompress(File.ReadAllBytes(strPath+strChatper+".bytes")) );
		}
		return storyContent;
	}

	/// <summary>
	/// Lines starting with @ are skipped. The first $ line sets the after-action and an optional
	/// integer parameter, and ends parsing. Every other line is role:content, where content is the
	/// second colon-separated field. A line without a colon logs an error, and nothing is shown.
	/// </summary>
	public static void CreateStory(Cond cond,string strData)
	{
		string[] arrDlg = strData.Split(new char[]{'\r','\n'},StringSplitOptions.RemoveEmptyEntries);

		GuideDialog.Param param = new GuideDialog.Param();
		param.dlgList = new List<GuideDialog.Dialog>();

		for( int i=0;i<arrDlg.Length;i++ )
		{
			string[] arrLine = null;
			if(arrDlg[i].StartsWith("@")) continue;
			else if(arrDlg[i].StartsWith("$"))
			{
				// A keyword missing from dictTodo throws from the lookup, and a non-numeric
				// parameter throws from int.Parse.
				arrLine = arrDlg[i].Substring(1).Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
				if(arrLine != null) {
					param.after = dictTodo[arrLine[0]];
					if(arrLine.Length > 1) param.param = int.Parse(arrLine[1]);
				}
				break;
			}

			arrLine = arrDlg[i].Split(new char[]{':'},StringSplitOptions.RemoveEmptyEntries);
			if(arrLine.Length < 2) {
				Debug.LogError("Story: Parse Script Error.");
				return;
			}

			string charactor = arrLine[0];
			// Before PlayerData exists, the name and occupation come from the role-creation panel.
			// The role 主角 becomes the player, with a bust chosen by occupation. Any other role may
			// name a bust texture after a "|".
			string content = arrLine[1].Replace("%player",PlayerData.MyData==null ? CreateLordsPanel.RoleName :TownMain.MasterName);
			string strTexture = string.Empty;
			if(charactor == "主角") {
				charactor = PlayerData.MyData==null ? CreateLordsPanel.RoleName : TownMain.MasterName;
				strTexture = "DynamicPrefabs/Bust/bsx_" + (PlayerData.MyData==null ? CreateLordsPanel.RoleOccupation : TownMain.MasterInfo.iOccupation);
			} else {
				string[] arrTexture = charactor.Split(new char[]{'|'},StringSplitOptions.RemoveEmptyEntries);
				charactor = arrTexture[0];
				if(arrTexture.Length > 1) strTexture = "DynamicPrefabs/Bust/" + arrTexture[1];
				else strTexture = string.Empty;
			}

			param.dlgList.Add( GuideDialog.CreateDialog( charactor,strTexture,content,null) );
		}

		// A battle-start dialog always ends by starting the battle, whatever its $ line says.
		if(cond == Cond.战斗开始) param.after = GuideDialog.AfterDlg.StartBattle;
		GuideDialog.Show(param,cond==Cond.战斗开始);
	}

	public static void ToggleTask(int taskID)
	{
		string strDlg;
		if(FindStroyScript(out strDlg,Cond.触发任务,taskID))
			CreateStory(Cond.触发任务,strDlg);
	}

	public static bool AcceptTask(int taskID)
	{
		string strDlg;
		bool bAccepted = FindStroyScript(out strDlg,Cond.接受任务,taskID);
		if(bAccepted) CreateStory(Cond.接受任务,strDlg);
		return bAccepted;
	}

	public static void AccomplishSubTask(int subTaskID)
	{
		string strDlg;
		if(FindStroyScript(out strDlg,Cond.达成任务,subTaskID))
			CreateStory(Cond.达成任务,strDlg);
	}

	public static void FinishTask(int taskID)
	{
		string strDlg;
		if(FindStroyScript(out strDlg,Cond.提交任务,taskID))
			CreateStory(Cond.提交任务,strDlg);
	}

	public static void StartBattle(int WorldID,int DungeonID)
	{
		string strDlg;
		// Script numbers are one-based, so world 0, dungeon 2 looks for "@战斗开始 1 3". Without a
		// script, the battle loads at once.
		if(FindStroyScript(out strDlg,Cond.战斗开始,WorldID+1,DungeonID+1)) 
			CreateStory(Cond.战斗开始,strDlg);
		else DuplicateMessage.LoadBattle();
	}

	public static void FinishBattle(int WorldID,int DungeonID,int Result)
	{
		string strDlg;
		Cond cond = Cond.none;

		// Results other than victory, failure or draw show nothing.
		switch(Result) {
		case (int)BattleState.eVictory:	cond = Cond.战斗胜利; break;
		case (int)BattleState.eFailed:	cond = Cond.战斗失败; break;
		case (int)BattleState.eTerm:	cond = Cond.战斗平局; break;
		default: return;
		}

		if(FindStroyScript(out strDlg,cond,WorldID+1,DungeonID+1))
			CreateStory(cond,strDlg);
	}

	public static void OpeningDialog( int step )
	{
		string strDlg;
		if(FindStroyScript(out strDlg,Cond.开场对话,step))
			CreateStory(Cond.开场对话,strDlg);
	}

	public static bool FindStroyScript(out string strDlg,Cond cond,params int[] val)
	{
		string strVal = string.Empty;
		foreach(var v in val) strVal += " " + v;
		Debug.Log(cond.ToString()+strVal);

		string strText = ReadChatperByName("Chapter-1");
		int index = 0,indexEnd = 0;
		strDlg = null;

		for(;;) {
			if( (index = strText.IndexOf("<--",index)) < 0 ) break;
			index += "<--".Length;
			if( (indexEnd = strText.IndexOf("-->",index)) < 0 ) break;
			string strTmp = strText.Substring(index,indexEnd-index).Trim();

			if( (index = strTmp.IndexOf("@"+cond)) < 0 ) {
				index = indexEnd;
				continue;
			}

			int indexEndLine = strTmp.IndexOf("\n",index);
			string strLine = strTmp.Substring(index,indexEndLine-index).Trim();
			string[] arrLine = strLine.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);

			if(val.Length != arrLine.Length - 1) {
				index = indexEnd;
				continue;
			}
			bool bFound = true;
			for(int i=1;i<arrLine.Length;i++) {
				if( val[i-1] != int.Parse(arrLine[i]) ) {
					bFound = false;
					break;
				}
			}
			if(!bFound) {
				index = indexEnd;
				continue;
			}

			string[] arrDlg = strTmp.Split(new char[]{'\r','\n'},StringSplitOptions.RemoveEmptyEntries);
			if(arrDlg == null) {
				index = indexEnd;
				continue;
			}

			// From the second line on, each @ line is an extra condition checked by CheckCond. The
			// first one that fails ends the whole search with false instead of trying later
			// blocks, so the trigger tag must be the block's first line.
			for( int i=1;i<arrDlg.Length;i++ )
			{
				if( arrDlg[i].StartsWith("@") ) {
					arrLine = arrDlg[i].Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);

					int[] param = new int[arrLine.Length-1];
					string strParam = string.Empty;
					for(int j=1;j<arrLine.Length;j++) {
						param[j-1] = int.Parse(arrLine[j]);
						strParam += " " + param[j-1];
					}

					if(!CheckCond(dictCond[arrLine[0].Substring(1)],param)) return false;
				}
			}

			strDlg = strTmp;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only 进行任务 with exactly one ID can pass, and it passes when TASKS.m_taskData contains that
	/// ID. Every other condition returns false.
	/// </summary>
	public static bool CheckCond(Cond cond,int[] val)
	{
		switch(cond) {
		case Cond.进行任务:
			if( val != null && val.Length == 1 ) 
				return TASKS.m_taskData.ContainsKey(val[0]);
			else break;
		}

		return false;
	}
}
