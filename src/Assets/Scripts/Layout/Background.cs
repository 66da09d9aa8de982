using UnityEngine;

public class Background : MonoBehaviour
{
    //Left Sprite
    public UISprite Left;
    //Right Sprite
    public UISprite Right;
    //Middle Sprite
    public UITiledSprite Middle;
    //First diff width
    public int fixWidth;
    //Boder width
    public int Width = 600;
    void Awake()
    {
	    // Both end pieces pivot on their left edge. Right is mirrored in UpdateDisplay, so it
	    // extends inward from its position.
	    if(Left != null && Right != null && Middle != null ){
	        Left.pivot = UIWidget.Pivot.Left;
	        Right.pivot = UIWidget.Pivot.Left;
	        Middle.pivot = UIWidget.Pivot.Center;
	
	        Left.depth = 0;
	        Right.depth = 0;
	        // Middle draws above both ends.
	        Middle.depth = 1;
		}
    }

    void Start()
    {
        UpdateDisplay();
    }
    void Update()
    {

    }
    void UpdateDisplay()
    {
        //Left set Left
        Left.transform.localPosition = new Vector3(-Width / 2, 0, 0);
        //Right set Right
        Right.transform.localPosition = new Vector3(Width / 2, 0, 0);
        //Right resset scale
        Right.transform.localScale = new Vector3(-Left.transform.localScale.x, Right.transform.localScale.y, Right.transform.localScale.z);
        //Middle at zero
        Middle.transform.localPosition = Vector3.zero;
        //Middle Left width to Right width expand
        Middle.transform.localScale = new Vector3(Width - Left.transform.localScale.x * 2 +fixWidth, Left.transform.localScale.y, 1);
    }
}
