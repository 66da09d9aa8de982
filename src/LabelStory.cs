/*
 * Reveals the text one character per delay interval while playing, using the label's current
 * length as the cursor. SetText restarts it, Stop and Resume pause and continue, and DisplayText
 * jumps to the end.
 */
using UnityEngine;

public class LabelStory : MonoBehaviour {
    public enum StoryState
    {
        NULL,
        Playing,
        Stop,
        End,
    }

    public UILabel labelText;
    public string text = string.Empty;
    public float delay = 0.1f;
    public int numCount;
    public StoryState state;

    private float timeDelay;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (state == StoryState.Playing)
        {
            timeDelay += Time.deltaTime;
            if (timeDelay >= delay)
            {
                int small=labelText.text.Length;
                if (small >= text.Length)
                {
                    state = StoryState.End;
                }
                else
                {
                    string ssDel=text;
                    // A colour tag is revealed whole, never half-typed. At '[', the cursor jumps
                    // to the ']' two places on for [-] or seven places on for a six-digit tag.
                    // Example: for [ff0000]Hi at 0, the first tick shows [ff0000] and the next
                    // adds H.
                    if(ssDel[small]=='[')
                    {
                        if(ssDel[small+2]==']')
                        {
                            small+=2;
                        }
                        else if(ssDel[small+7]==']')
                        {
                            small+=7;
                        }
                    }
                    labelText.text = ssDel.Substring(0,++small);
                    timeDelay = 0;
                }
            }
        }
	}
	public void SetText(string txt, float spacingTime = 0.05f)
    {
        labelText.text = string.Empty;
        text = txt;
        delay = spacingTime;
        state = StoryState.Playing;
        timeDelay = 0;
        numCount = 0;
    }

    public void DisplayText()
    {
        labelText.text = text;
        state = StoryState.End;
    }

    public bool IsEnd()
    {
        return state == StoryState.End ? true : false;
    }

    public void Stop()
    {
        state = StoryState.Stop;
    }

    public void Resume()
    {
        state = StoryState.Playing;
    }
}
