/*
 * Member avatar keyed by a pair of team id and user id. getInfo reads the member record from that
 * team's ClanData cache. Init uses the member's occupation to load a still avatar when the parent
 * is a member or relic slot. Under any other parent it loads an animated idle sprite sequence.
 */
using UnityEngine;

public struct CLI_ClanMember
{
	public CLI_ClanMember(uint clan, uint user)
	{
		ClanID = clan;
		UserID = user;
	}

	public uint ClanID;
	public uint UserID;
}

public class ClanMember : Obj<CLI_ClanMember>
{
	public UISprite spIcon;

	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}

	public CMD_G_FightTeamMember getInfo()
	{
        return ClanData.GetInstance(Data.ClanID).GetData<CMD_G_FightTeamMember>((int)MessageType.RMT_FightTeamMemberInfo, Data.UserID);
    }
    public override void Init(CLI_ClanMember data)
    {
		base.Init(data);
		
		var bi = getInfo();

        // The sprite is cleared while the atlas loads, so nothing is left over from the last
        // member.
        spIcon.spriteName = null;
        if (this.transform.parent.GetComponent<ClanMemberSlot>() != null
            || this.transform.parent.GetComponent<ClanRelicSlot>() != null)
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + bi.iOccupation, this.spIcon, (atlas, sp) => {
				sp.MakePixelPerfect();
			});
		}
		else
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + bi.iOccupation + "/ma" + bi.iOccupation, this.spIcon, (atlas, sp) => {
				sp.spriteName = "daiji_1";
				sp.MakePixelPerfect();
				// Once the atlas has loaded, an animation component plays the daiji_ frames in a
				// loop at 4 frames per second.
				var spAnim = this.spIcon.gameObject.AddComponent<UISpriteAnimationEx>();
				spAnim.mFPS = 4;
				spAnim.m_bIsLoop = true;
				spAnim.namePrefix = "daiji_";
			});
		}
	}
}
