using UnityEngine;

/// <summary>
/// 城镇上空的烟花 (有人使用了烟花道具)
/// </summary>
public class FxCivilUpgrade : MonoBehaviour
{
	public const float Duration = 3.0f;

	public static void AddFireWork(float scale)
	{
		GameObject go = NGUITools.AddChild(GameObject.Find(NPCRole.strRoot));
		go.name = "FireWork";
		go.AddComponent<FxCivilUpgrade>();
		go.transform.localPosition = new Vector3(Random.Range(-300, 300), Random.Range(100, 250), -20);
		go.transform.localScale = new Vector3(scale, scale, 1);
		NGUITools.AddWidget<UISprite>(go).spriteName = "firework_1";
		Destroy(go, Duration);
	}
}
