/*
 * Item view holding one team member's data. Init stores the data through the base class. When
 * occupation is nonzero, it also loads that occupation's atlas into the head sprite and loops its
 * idle frames at 4 fps. InitData stores the data without touching the visuals.
 */
using UnityEngine;

public class TeamUser : Obj<TeamUserStruct>
{
	public UISprite mSpriteFrame;
	public UISprite mSpriteHead;
	public UISprite mSpriteEffect;
	public UISprite mSpriteStatus;

	void Start()
	{
	}

	void Update()
	{
	}

	public override void Init(TeamUserStruct data)
	{
		base.Init(data);

		if(data.iOccupation!=0)
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + data.iOccupation + "/ma" + data.iOccupation,mSpriteHead as UISprite,(UIAtlas atlas,UISprite sp) =>
			{
				sp.MakePixelPerfect();

				// An existing animation component is reused so that repeated Init calls do not
				// stack copies.
				UISpriteAnimationEx ex = sp.gameObject.GetComponent<UISpriteAnimationEx>();
				if(!ex)
					ex=sp.gameObject.AddComponent<UISpriteAnimationEx>();
				ex.mFPS=4;
				ex.m_bIsLoop=true;
				ex.namePrefix="daiji_";
				// The heraldry effect is set only after the atlas has loaded.
				ViewPlayerBaseInfo.SetHeraldryEffectType(mSpriteEffect,data.EquipedElmData);
			});
	}

	public void InitData(TeamUserStruct data)
	{
		base.Init(data);
	}
}
