/*
 * Base view for a team-duplicate scene entry. Init stores the scene id and difficulty, then fills
 * the background, name, grade and recommended-power labels. mTeamDuplicate looks up the config row
 * again on every read using those two fields, so they must be set first.
 */
using UnityEngine;

public class TeamScene : MonoBehaviour
{
	public UISprite mSpriteBackground;

	public UILabel mLabelName;
	public UILabel mLabelGrade;
	public UILabel mLabelPowerValue;

	protected int mSceneID;
	protected int mDifficulty;

	public G_TeamDuplicate mTeamDuplicate
	{
		get
		{
			G_TeamDuplicate temp = new G_TeamDuplicate();
			ScriptInfo.GetTeamDuplicate(mSceneID, mDifficulty, ref temp);

			return temp;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public virtual void Init(int sceneID, int difficulty)
	{
		mSceneID = sceneID;
		mDifficulty = difficulty;

		// Backgrounds alternate by scene parity: an even id gives win_fuben1, an odd id gives
		// win_fuben2.
		mSpriteBackground.spriteName = "win_fuben" + (mSceneID % 2 + 1);
		mLabelName.text = "[692A00]" + ChatInput.BytesToString(mTeamDuplicate.cSceneName) + "[-]";
		// Any difficulty above zero shows the elite tag, and zero shows the normal tag.
		mLabelGrade.text = "[FFEEAC]LV." + mTeamDuplicate.iOpenGrade + "[-]" + (difficulty > 0 ? "[FFFF00](精英)[-]" : "[00FF00](普通)[-]");
		mLabelPowerValue.text = "[FFEEAC]推荐战斗力：" + mTeamDuplicate.iPowerValue + "[-]";
	}
}
