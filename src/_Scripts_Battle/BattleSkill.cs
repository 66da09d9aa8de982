/*
 * Drives a skill icon's cast effect: CastOnce spawns an effect sprite that animates once and sets
 * the icon to black. Update then fades the icon back to white.
 */
using System;
using UnityEngine;

public class BattleSkill : MonoBehaviour
{
	private const float SKILLTIME = 1f;
	
	private UISprite m_SP;

	private float m_fColor = 1f;

	private Color m_Color = Color.white;

	private void Start()
	{
		this.m_SP = base.GetComponent<UISprite>();
	}

	/// <summary>
	/// m_fColor rises by 1 per second, so the fade from black back to white takes about one second;
	/// at 60 fps that is roughly 60 frames.
	/// </summary>
	private void Update()
	{
		if (this.m_fColor < 1f)
		{
			this.m_fColor += Time.deltaTime * 1f;
		}
		else
		{
			this.m_fColor = 1f;
		}
		this.m_Color.r = (this.m_Color.g = (this.m_Color.b = this.m_fColor));
		this.m_SP.color = this.m_Color;
	}

	public void CastOnce()
	{
		// The effect is added under the icon's parent, so the icon's localPosition is used as its
		// position in the same space.
		AssetBundleLoader.AddChild(base.transform.parent.gameObject, "DynamicPrefabs/SkillEffects/SkillEffect", null, delegate(GameObject go)
		{
			this.m_fColor = 0f;
			GameObject CastFx = go;
			CastFx.name = "SkillIconFx";
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_box", null, delegate(UIAtlas atlas, UISprite sp)
			{
				sp = CastFx.GetComponent<UISprite>();
				sp.atlas = atlas;
				// The z of -3 places the effect in front of the icon.
				CastFx.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, -3f);
				sp.depth = 3;
				sp.spriteName = "jnq_1";
				sp.MakePixelPerfect();
				UISpriteAnimationEx uispriteAnimationEx = sp.GetComponent<UISpriteAnimationEx>();
				// Any existing animation component is replaced, so each cast plays the frames
				// again from jnq_1.
				if (uispriteAnimationEx != null)
				{
					UnityEngine.Object.Destroy(uispriteAnimationEx);
				}
				uispriteAnimationEx = sp.gameObject.AddComponent<UISpriteAnimationEx>();
				uispriteAnimationEx.mFPS = 5;
				uispriteAnimationEx.SetDefaultSprite("jnq_1");
				uispriteAnimationEx.SetCurSprite("jnq_", false, null);
				uispriteAnimationEx.AniOnce();
			});
		});
	}
}
