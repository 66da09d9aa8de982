using UnityEngine;

/// <summary>
/// 需要加载的界面
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public UISlider slider;
    public UILabel lbProgress;
    public UILabel lbHelp;
    public UISlicedSprite spTip;

	// Use this for initialization
	void Start ()
    {
        // The tip box is sized once to the printed help text, with 160 horizontal and 20 vertical
        // padding; later text changes do not resize it.
        Vector2 size = lbHelp.font.CalculatePrintedSize(lbHelp.text, true, UIFont.SymbolStyle.None);
        spTip.cachedTransform.localScale = new Vector3(size.x * lbHelp.cachedTransform.localScale.x + 160,
            size.y * lbHelp.cachedTransform.localScale.y + 20, 1);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
}
