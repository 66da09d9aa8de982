/*
 * Sends OnLongpress once when a press is held longer than ToggleLongPress seconds. Releasing
 * first, or dragging by more than 2 on either axis in one event, cancels it.
 */
using UnityEngine;

public class Longpress : MonoBehaviour {
    private bool bPressed = false;
    private float fLongPressed = 0;

    public float ToggleLongPress = 0.5f;    //长按间隔
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (bPressed)
        {
            fLongPressed += Time.deltaTime;
            if (fLongPressed > ToggleLongPress)
            {
                SendMessage("OnLongpress", SendMessageOptions.DontRequireReceiver);
                bPressed = false;
            }
        }
	}
    void OnPress(bool pressed)
    {
        bPressed = pressed;
        if (bPressed)
            fLongPressed = 0;
    }
    void OnDrag(Vector2 delta)
    {
        if (Mathf.Abs(delta.x) > 2 || Mathf.Abs(delta.y) > 2)
            bPressed = false;

    }
}
