/*
 * Info card for a player. Create adds the prefab under a parent and calls Init, which sets the
 * name, grade and power labels. For a nonzero occupation, Init also loads the head atlas and sets
 * the heraldry effect. Occupation 0 leaves the head and effect unchanged.
 */
using UnityEngine;

public class TeamUserInfo : MonoBehaviour
{
	public UILabel mLabelName;
	public UISprite mSpriteHead;
	public UISprite mSpriteEffect;
	public UILabel mLabelGrade;
	public UILabel mLabelPowerValue;

	void Start()
	{
	}

	void Update()
	{
	}

	public void Init(byte[] name,int occupation,int grade,int powerValue)
	{
		mLabelName.text=ChatInput.BytesToString(name);
		if(occupation != 0)
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + occupation + "/ma" + occupation, mSpriteHead as UISprite,(UIAtlas atlas,UISprite sp) =>
			{
				sp.MakePixelPerfect();
			});
			// Unlike TeamUser, the effect is set right away rather than in the atlas callback.
			ViewPlayerBaseInfo.SetHeraldryEffectType(mSpriteEffect,occupation);
		}

		mLabelGrade.text = "[692A00]"+grade.ToString()+"[-]";
		mLabelPowerValue.text = "[692A00]战斗力：[-][0E7300]"+powerValue.ToString()+"[-]";
	}

	public static void Create(GameObject parent, byte[] name,int occupation,int grade,int powerValue)
	{
		string path = "DynamicPrefabs/TeamDuplicate/TeamUserInfo";
		AssetBundleLoader.AddChild(parent, path,null, (GameObject go) =>
		{
			TeamUserInfo tsl = go.GetComponent<TeamUserInfo>();

			tsl.Init(name,occupation,grade,powerValue);
		});
	}
}
