/*
 * Swaps a sprite among normal, pressed and invalid images and makes it pixel-perfect after each
 * swap. Setting bInvalid also turns the collider off or on, so a disabled button stops receiving
 * presses.
 */
using UnityEngine;

public class ImageButton3 : MonoBehaviour {
    //图片
    public UISprite target;

    //原始图片
    public string normalSprite;

    //禁止时的图片
    public string invalidSprite;

    //点击时图片
    public string pressedSprite;


    //是否可用
	public bool bInvalid {
		set {
			if (value)
			{
				GetComponent<Collider>().enabled = false;
				// An empty sprite name leaves the current image unchanged; Start and OnPress
				// follow the same rule.
				if (invalidSprite != string.Empty)
				{
					target.spriteName = invalidSprite;
					target.MakePixelPerfect();
				}
			}
			else
			{
				GetComponent<Collider>().enabled = true;
				if (normalSprite != string.Empty)
				{
					target.spriteName = normalSprite;
					target.MakePixelPerfect();
				}
			}
		}
	}

	// Use this for initialization
    void Start()
    {
	    if (target == null)
        {
            // Without an assigned target, the first child UISprite is used.
            target = GetComponentInChildren<UISprite>();
        }
        if (normalSprite != string.Empty)
        {
            target.spriteName = normalSprite;
            target.MakePixelPerfect();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //点击时回调
    void OnPress(bool pressed)
    {
        if (target != null)
        {
            string curSprite = pressed ? pressedSprite : normalSprite;
            if (curSprite != string.Empty)
            {
                target.spriteName = curSprite;
                target.MakePixelPerfect();
            }
        }
    }


}
