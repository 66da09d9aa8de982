/*
 * Pet windows refresh one frame after init and on every display update, through a Refresh that
 * each window overrides.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 宠物窗口的基类: 宠物消息处理后 (PetMain) 刷新
/// </summary>
public class WndPet : MasterWnd
{
	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		Refresh();
	}

	protected virtual void Refresh()
	{
	}
}
