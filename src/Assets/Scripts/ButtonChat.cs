/*
 * Chat buttons that open the chat window and can show a reminder effect. Buttons with isRemind set
 * add themselves to a shared static list in Start and are removed in OnDestroy. SetRemind plays
 * the effect on every listed button, and a click clears it. SetChatWndParen stores one parent
 * shared by all buttons; when isChangeParent is set, a click opens the chat window under that
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonChat : MonoBehaviour
{
    public static List<ButtonChat> mInstanceList = new List<ButtonChat>();
    public bool isRemind = true;
    public bool isChangeParent;
    private UISpriteAnimationEx effectRemind;
    /// <summary>
    /// Shared by all buttons. It stays null until SetChatWndParen is called.
    /// </summary>
    private static GameObject parent;
	// Use this for initialization
	void Start ()
    {
        if (isRemind)
            mInstanceList.Add(this);
	}

    // Update is called once per frame
    void Update()
    {

    }

    public static void SetChatWndParen(GameObject go)
    {
        parent = go;
    }
    public static void SetRemind()
    {
        foreach (ButtonChat item in mInstanceList)
        {
            GlobalMethod.CreateEffectAnimation(item.gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 0.8f);
        }
    }

    void OnClick()
    {
        GlobalMethod.DeleteEffectAnimation(this.gameObject);
        // The flag is set to the inverse of isChangeParent before the chat window is created.
        CollidersEvent.mChangeUI = !isChangeParent;
        MasterWnd2.Create("WndChat", isChangeParent ? parent : null, null, EventBlocker.EventBlockType.Cancel);
    }

    void OnDestroy()
    {
        // Remove does nothing for buttons that never registered because isRemind was false.
        mInstanceList.Remove(this);
    }
}
