/*
 * A scene entry with two difficulty buttons, used either to create a room or to change the current
 * room's scene, depending on TeamDuplicateData.mRoomState. Create assigns mOpen before Init. Start
 * then shows only the buttons whose mOpen entry is positive and routes their clicks to
 * ButtonDifficulty. ButtonDifficulty parses the button's name as the new difficulty and reruns
 * Init. ButtonInit gives both buttons the unselected sprite, then restores the selected one.
 */
using UnityEngine;
using System;

public class TeamSceneList : TeamScene
{
	public GameObject[] mButtonDifficulty = new GameObject[2];
	public int[] mOpen = new int[2];

	#region 属性

	/// <summary>
	/// Indexes 0 and 1 are the selected sprites for each difficulty, and index 2 is the shared
	/// unselected sprite.
	/// </summary>
	private readonly string[] spriteNames =
	{
		"bt_putong", "bt_jingying", "bt_weixuanzhogn"
	};

	#endregion

	void Start()
	{
		for (int i = 0; i < 2; ++i)
		{
			if (mOpen[i] > 0)
			{
				GlobalMethod.RegistObjectMessage(mButtonDifficulty[i], gameObject, "ButtonDifficulty");
				mButtonDifficulty[i].SetActive(true);
			}
			else
				mButtonDifficulty[i].SetActive(false);
		}
	}

	void Update()
	{
	}

	public override void Init(int sceneID, int difficulty)
	{
		// ButtonInit runs before base Init and uses difficulty as an array index, so difficulty
		// must be 0 or 1.
		ButtonInit(difficulty, mOpen);
		base.Init(sceneID, difficulty);
	}

	private void ButtonInit(int difficulty, int[] open)
	{
		UISprite[] sprites = new UISprite[2];
		for (int i = 0; i < 2; ++i)
		{
			sprites[i] = mButtonDifficulty[i].transform.FindChild("Background").GetComponent<UISprite>();
			sprites[i].spriteName = spriteNames[2];
			sprites[i].MakePixelPerfect();
			// While unselected, the second button's background is mirrored horizontally. The
			// selected button gets a positive x scale back below.
			if (i == 1)
				sprites[i].transform.localScale = new Vector3(-Mathf.Abs(sprites[i].transform.localScale.x), sprites[i].transform.localScale.y,
					sprites[i].transform.localScale.z);
		}

		sprites[difficulty].spriteName = spriteNames[difficulty];
		sprites[difficulty].MakePixelPerfect();
		sprites[difficulty].transform.localScale = new Vector3(Mathf.Abs(sprites[difficulty].transform.localScale.x), sprites[difficulty].transform.localScale.y,
			sprites[difficulty].transform.localScale.z);
	}

	public void ButtonDifficulty(GameObject go)
	{
		// Difficulty buttons are named by their index, and Convert.ToInt32 throws if a name is not
		// numeric.
		mDifficulty = Convert.ToInt32(go.name);
		Init(mSceneID, mDifficulty);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
	}

	public void OnClick()
	{
		// In NOMALL state a click creates a room, asking for confirmation when no reward count is
		// left. In SCENE_CHANGE state it sends this entry's scene and difficulty for the current
		// room.
		if (TeamDuplicateData.mRoomState == TeamRoomEnum.NOMALL) //点击实例
		{
			if (TeamDuplicateData.mRewardCount > 0)
			{
				CreateRoom();
			}
			else
			{
				string content = "奖励次数不足，无法获得奖励，是否创建？";
				MessageBox.Show(MessageBox.MB.CONFIRM, content, gameObject, "CreateRoom");
			}
		}
		else if (TeamDuplicateData.mRoomState == TeamRoomEnum.SCENE_CHANGE) //改变场景
		{
			CMD_G_TeamDuplicateChangeRoomInfo request = new CMD_G_TeamDuplicateChangeRoomInfo();
			request.dwUserID = PlayerInfo.m_dwGameID;
			request.iSceneID = mSceneID;
			request.iDifficulty = mDifficulty;

			byte[] data = Converter.Struct2Bytes<CMD_G_TeamDuplicateChangeRoomInfo>(request);
			HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CHANGEROOMINFO);
		}
		else
		{
			Debug.LogError("点击场景错误，" + TeamDuplicateData.mRoomState);
		}
	}

	public static void Create(GameObject parent, int sceneID, int difficulty, int[] open, AssetBundleLoader.DelegateAdded func = null)
	{
		string path = "DynamicPrefabs/TeamDuplicate/SceneList";
		AssetBundleLoader.AddChild(parent, path, null, (GameObject go) =>
		{
			TeamSceneList tsl = go.GetComponent<TeamSceneList>();
			// mOpen is set before Init so that Start, which runs later, shows buttons from the
			// passed array.
			tsl.mOpen = open;
			tsl.Init(sceneID, difficulty);

			if (func != null)
			{
				func(go);
			}
		});
	}

	/// <summary>
	/// Called directly or, by name, from the confirm box.
	/// </summary>
	void CreateRoom()
	{
		TeamDuplicateData.CreateRoom(mSceneID, mDifficulty);
	}
}
