/*
 * Shows one task as a list entry whose GameObject is spawned by AssetBundleLoader.AddChild and
 * handed its TaskData through Ready. SetItemInfo stores the data, loads the icon and chooses
 * between a wobbling "new" mark and the tip sprite. Update runs the wobble as a state machine,
 * Start→Up→Down→Back→Stop, rotating m_spNew each frame. A finished task reuses m_spNew for a frame
 * animation, and when that animation ends the parent NBGride is re-sorted.
 */
using UnityEngine;
using System;

public class TaskItem : MonoBehaviour {
public const string PATH = "DynamicPrefabs/Task/TaskItem";
	
private const float MAX_CIRCUR = 0.25f;

/// <summary>
/// Update advances one step per frame. OnClick, or a task that is not new or already checked,
/// forces Stop.
/// </summary>
private enum  State
{
    NoInit = 0,	
	Start, //start showing mark	
	Up,
	Down,
    Stop, //stop showing mark
	Back,
}

public UISprite m_spTip;
public UISprite m_spIcon;
public UISprite m_spNew;

private State m_state;
private TaskData m_taskInfo;
public TaskData taskInfo
{
    get{return m_taskInfo;}
}
public float m_fSpped = 360;

private AnimationStep m_animationStep;
private NBGride m_gride ;


// Use this for initialization
void Awake () {
}

void Start () {
	
}

/// <summary>
/// Fetches the NBGride on the parent the first time and caches it, so the item must already sit
/// under its grid when this is first read.
/// </summary>
private NBGride gride
{
    get
    {
        if (m_gride == null)
        {
            m_gride = transform.parent.GetComponent<NBGride>();
        }
        return m_gride;
    }
}
// Update is called once per frame
void Update () {
	switch(m_state)
	{
	
    case State.Stop:		
		break;
    case State.Start:
	    m_state = State.Up;			
		break;
    case State.Up:
	    // Compares the quaternion's z component, not an angle in degrees. The return on a state
	    // change skips rotation for that frame.
	    if(m_spNew.transform.rotation.z < -MAX_CIRCUR)
	    {
		    m_state = State.Down;				
		    return;
	    }
		m_spNew.transform.Rotate(Vector3.forward* Time.deltaTime* -m_fSpped);
		break;		
			
    case State.Down:
		if(m_spNew.transform.rotation.z > MAX_CIRCUR)
		{
			m_state = State.Back;
			return;
		}
		m_spNew.transform.Rotate(Vector3.forward* Time.deltaTime* m_fSpped);
		break;			
    case State.Back:
		// Snapping to identity removes the small overshoot below zero, so the mark rests exactly
		// upright.
		if(m_spNew.transform.rotation.z < 0)
		{
			m_spNew.transform.rotation = Quaternion.identity;
			m_state = State.Stop;
			return;
		}		
		m_spNew.transform.Rotate(Vector3.forward* Time.deltaTime* -m_fSpped);		
		break;
	}
}

void OnClick()
{
    TaskPanel.Create(m_taskInfo, null);
    m_taskInfo.isBeCheck = true;
    // A finished task keeps m_spNew visible, because MarkFinish uses it as the finish mark.
    if(!m_taskInfo.bIsDone)
    {
        m_spNew.enabled = false;        
        SetTip(true);
    }
    m_state = State.Stop;
}

void Ready(object param)
{
	TaskData taskData = (TaskData)param;
    string name = string.Empty;
    // The "X" prefix marks fast-completable tasks. MarkFinish later renames the object with a "0"
    // prefix. For example, main ID 12 becomes "X12" or "12", and "012" once done.
    if(taskData.bCanFastDone)
    {
         name = "X" + taskData.iMainTaskID;       
    }
    else
    {
         name = taskData.iMainTaskID.ToString();
    }
    gameObject.name = name;
    SetItemInfo(taskData);  
}

static public void Create(TaskData taskDate, GameObject parent,AssetBundleLoader.DelegateAdded onFinish)
{
    AssetBundleLoader.AddChild(parent,PATH,taskDate,onFinish);	
}

void SetItemInfo(TaskData taskData)
{
    m_taskInfo = taskData;   
    // The sprite name is applied in the callback after the atlas loads, and it reads m_taskInfo,
    // which is already set at that point.
    AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/TaskIcon",m_spIcon,
        (UIAtlas atals, UISprite sp)=>
    {
        sp.spriteName = m_taskInfo.strMainTaskIcon;
        sp.MakePixelPerfect();
    });

    if(m_taskInfo.isNew && !m_taskInfo.isBeCheck)
    {
        m_state = State.Start;
        SetTip(false);        
    }
    else
    {
        m_spNew.enabled = false;
        m_state = State.Stop;
        SetTip(true);
    }

    if(m_taskInfo.bIsDone)
    {
        MarkFinish();
    }   
}

void SetTip(bool bActive)
{
    if(bActive)
    {
        m_spTip.gameObject.SetActive(true);
        if(m_taskInfo.bCanFastDone)
        {
            m_spTip.spriteName = "uitxt_5";
        }
        else
        {
            m_spTip.spriteName = "uitxt_4";
        }
        
    }
    else
    {
        m_spTip.gameObject.SetActive(false);
    }
    
}

/// <summary>
/// Refreshes the display after TaskData changes. An ID that differs from this item's task is logged
/// and ignored.
/// </summary>
public void  UpdataInfo(int iMainID)
{   
    if(iMainID != m_taskInfo.iMainTaskID)
    {        
        Debug.LogError("serious err !");
        return;
    }

    if(!(m_taskInfo.isNew && !m_taskInfo.isBeCheck))
    {
        m_spNew.enabled = false;        
    }

    // Reaching here with the task done plays the finish animation and shows a toast each time it
    // is called.
    if(m_taskInfo.bIsDone)
    {
        MarkFinish();
        Toast.TaskFinish(m_taskInfo.strMainTaskName);
    }
}

public void DoneAllSubTask( )
{
	m_taskInfo.DoneAllSubTask();
} 

public void Delete()
{
    Destroy(gameObject);
}

void MarkFinish()
{
     string strDoneLayout = "0" + m_taskInfo.iMainTaskID;
     gameObject.name = strDoneLayout;
     m_spNew.enabled = true;
     m_spNew.transform.localPosition = new Vector3(0,0,-2);
     m_spNew.spriteName = "4010_1";
     m_spNew.MakePixelPerfect();
     // The AnimationStep component is added only once and reused on later calls.
     if(m_animationStep == null)
     {
             m_animationStep = m_spNew.gameObject.AddComponent<AnimationStep>();           
     }          
     m_animationStep.InitAnimation("4010",3,AnimationEnd);   
}

void AnimationEnd()
{
    if(m_animationStep != null)
    {
        m_animationStep.StopAnimation();
    }
    if(gride != null)
    {
        gride.ReSort();
    }
}
void OnGuide(System.Object param)
{
    if(gride)
    {
        gride.MoveToItem(this.gameObject);
    }
}

}
