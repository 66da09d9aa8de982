/*
 * Skill icon item holding CMD_G_SkillData through BaseObj. Init stores the data, then loads the
 * icon atlas and, in the load callback, sets the sprite from the skill's base record and gives it
 * a fixed 62 by 62 size.
 */
using UnityEngine;

#region 技能
public class Skill : BaseObj
{
    public const string Prefab = "DynamicPrefabs/UIUnit/Skill";
    public const float Width = 62.0f;
    public const float Height = 62.0f;

    public CMD_G_SkillData Data {
        // With no value stored, returns a default struct, so iID is 0.
        get { return Val == null ? default(CMD_G_SkillData) : ((CMD_G_SkillData)Val);}
    }

    public G_SkillMain getBase()
    {
        G_SkillMain sm = new G_SkillMain();
        // Logs when the lookup does not return 1, but still returns the fresh object.
        if (ScriptInfo.GetSkillMain(Data.iID, ref sm) != 1)
            Debug.LogError("Skill <" + Data.iID + "> NOT exist!");
        return sm;
    }

    public UISprite spIcon;

    public int depTalentID;	// 消耗的天赋点

    public override void Init(System.ValueType data)
    {
        base.Init(data);

        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill", spIcon, 
            (atlas, sp) => 
            {
                // Runs when the atlas load completes, so it reads Data as it is at that moment.
                sp.spriteName =  "sk_" + getBase().iIcon;
                sp.transform.localScale = new Vector3(Width, Height, 1.0f);
            });
    }
}
#endregion
