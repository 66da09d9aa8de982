/*
 * Keeps the on-screen task list in step with the task data in TASKS.m_taskData. Static entry
 * points change that data first and touch TaskItems only when a panel instance is registered in
 * m_hinstance, which Awake sets and OnDestroy clears. The static m_taskList maps main task ID to
 * its TaskItem and outlives any single panel. m_bTaskUpdate is raised on Start and whenever an
 * item is added or removed, and CheckTask consumes it once to run a saved guide destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskListPanel :MonoBehaviour{
	
private const int m_iMaxShowTask = 4;

public GameObject m_taskListObj;
public NBGride m_grid;
public UIPanel m_dragPanel;

static public TaskListPanel m_hinstance = null;

//task progress by Item
static public Dictionary<int,TaskItem> m_taskList =  new Dictionary<int,TaskItem>(); //progressing task
private Vector2 m_offset;
private static bool m_bTaskUpdate = false;
static public int m_iSaveSubID = 0;
static public int m_iSaveTaskType = 0;
static public bool m_bHasGuide = false;

// Use this for initialization
void Awake () {
	m_hinstance = this;
}

void Start () {
    m_bTaskUpdate = true;
}
// Update is called once per frame
void Update () {
	
}

public static void CheckTask()
{
    if(m_bTaskUpdate)
    {
        m_bTaskUpdate = false;
        // All three saved values must be set. Both flags are cleared, so the guide runs at most
        // once per flag raise.
        if(m_iSaveSubID != 0 && m_iSaveTaskType != 0 && m_bHasGuide)
        {
             m_bHasGuide = false;
            SubTaskItem.FindDestination(m_iSaveTaskType, m_iSaveSubID);
        }
    }    
}
public void ClearTask()
{
    if(m_taskList.Count > 0)
    {
        foreach (TaskItem item in m_taskList.Values)
        {
            m_grid.DeleteItem(item.gameObject);            
        }
        m_taskList.Clear();
    }
    
}

/// <summary>
/// Dictionary.Add throws on an ID that is already present, so m_taskList must be emptied first, as
/// DuplicateTaskLoad does. ReSort runs once, when the last task has been added.
/// </summary>
void LoadTasks()
{
    if (TASKS.m_taskData.Count > 0)
    {
        foreach (TaskData info in TASKS.m_taskData.Values)
        {
            //Instantiate 
            GameObject clone = AssetBundleLoader.AddChild(TaskItem.PATH, m_taskListObj);
	        clone.SendMessage("Ready",info);
	        TaskItem item = clone.GetComponent<TaskItem>();
	        m_taskList.Add(info.iMainTaskID,item);
            if(m_taskList.Count >= TASKS.m_taskData.Count)
            {
                m_grid.ReSort();
            }
        }
    }
}
/// <summary>
/// The prefab is loaded before LoadTasks so that the synchronous AddChild calls inside it can
/// instantiate it.
/// </summary>
public void DuplicateTaskLoad()
{    
    ClearTask();
    AssetBundleLoader.LoadPrefab(TaskItem.PATH,(GameObject go)=>{
        LoadTasks();
    });
}

/// <summary>
/// Moves the drag panel by up to 3 units per call and shifts its clip range the opposite way until
/// m_offset.y is used up. For example, with y = 7, calls leave 4, then 1, then the last call moves
/// 1 and zeroes it. CancelInvoke then stops every pending Invoke on this component if x is also
/// near zero.
/// </summary>
void VerticalAdjust()
{
    int iSpped = 3;
    if(m_offset.y > iSpped)
    {
        m_offset.y -= iSpped;
        Vector4 clipRange = m_dragPanel.clipRange;
        clipRange.y -= iSpped;
        m_dragPanel.clipRange = clipRange;
        Vector3 vInitPos = m_dragPanel.gameObject.transform.localPosition;
        vInitPos.y += iSpped;
        m_dragPanel.gameObject.transform.localPosition = vInitPos;
        
    }
    else if (m_offset.y < -iSpped)
    {
        m_offset.y += iSpped;
        Vector4 clipRange = m_dragPanel.clipRange;
        clipRange.y += iSpped;
        m_dragPanel.clipRange = clipRange;
        Vector3 vInitPos = m_dragPanel.gameObject.transform.localPosition;
        vInitPos.y -= iSpped;
        m_dragPanel.gameObject.transform.localPosition = vInitPos;
    }
    else
    {
        Vector4 clipRange = m_dragPanel.clipRange;
        clipRange.y -= m_offset.y;
        m_dragPanel.clipRange =clipRange;
        
        Vector3 vInitPos = m_dragPanel.gameObject.transform.localPosition;
        vInitPos.y += m_offset.y;
        m_dragPanel.gameObject.transform.localPosition = vInitPos;
        
        m_offset.y = 0;
        if(m_offset.x < 0.01 && m_offset.x > -0.01)
        {
            CancelInvoke();
        }
    }
}

/// <summary>
/// Creates and registers missing TaskData before any UI work, so the data exists even when no panel
/// is open.
/// </summary>
static public void AddNewTask(int iMainID)
{
    TaskData taskData = null;
    if(!TASKS.m_taskData.TryGetValue(iMainID, out taskData))
    {
        taskData = new TaskData();
        taskData.InitTaskByMainID(iMainID);
        TASKS.m_taskData.Add(iMainID,taskData);
    }

    if(m_hinstance != null)
    {
        m_hinstance.AddTaskItem(iMainID);
    }        
}

/// <summary>
/// Only items already present in m_taskList are refreshed. Unknown IDs are silently skipped.
/// </summary>
static public void UpdateItem(int iMainID)
{
    if(m_hinstance != null)
    {
        TaskItem item = null;
        if(m_taskList.TryGetValue(iMainID,out item))
        {
            item.UpdataInfo(iMainID);
        }
    }
}

static public void UpdataTask(int iMainID,int iSubID,int iDoneTime)
{
     TaskData data = null;
    if(TASKS.m_taskData.TryGetValue(iMainID,out data))
    {
        data.UpdateInfo(iSubID, iDoneTime);
    }

    UpdateItem(iMainID);
    
}



/// <summary>
/// Returns the removed data, or null when the ID was not stored.
/// </summary>
static public TaskData DeleteDoneTask(int iMainID)
{
    TaskData taskData = null;
    if(TASKS.m_taskData.TryGetValue(iMainID,out taskData))
    {
        TASKS.m_taskData.Remove(iMainID);
        if(m_hinstance != null)
        {
             m_hinstance.DeleteTaskItem(iMainID);
        }        
    }
    return taskData;
}

/// <summary>
/// Does nothing if the data is missing or an item already exists. The item is created
/// asynchronously, and it is added to the grid and dictionary only in the load callback.
/// </summary>
private void AddTaskItem(int iMainID)
{
    TaskData taskData = null;
    if(TASKS.m_taskData.TryGetValue(iMainID,out taskData))
    {
        TaskItem item = null;
        if(!m_taskList.TryGetValue(iMainID,out item))
        {   
            TaskItem.Create(taskData,m_grid.indexObj,
                (GameObject go)=>
            {
                TaskItem taskItem = go.GetComponent<TaskItem>();
                m_grid.AddItem(go);
                m_taskList.Add(iMainID,taskItem);
                m_bTaskUpdate = true;
            }
            );            
        }
    }
    
}

void DeleteTaskItem(int iMainID)
{   
    TaskItem item = null;
    if(m_taskList.TryGetValue(iMainID,out item))
    {
        m_grid.DeleteItem(item.gameObject);
    }
    else
        Debug.LogWarning("You've finished task @" + iMainID + " which is NOT in Progressing");
    // Remove is harmless for a missing ID. The flag is raised even then.
    m_taskList.Remove(iMainID);
    m_bTaskUpdate = true;
}

void OnDestroy()
{

    ClearTask();
    m_hinstance = null;
}

/// <summary>
/// Loads the LEFT prefab under parent and renames the result "LEFT", but only when "LEFT/TASKS"
/// cannot be found in the scene.
/// </summary>
static public void Create(GameObject parent)
{
    GameObject task = GameObject.Find("LEFT/TASKS");
    if(task == null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Task/LEFT",null,
            (GameObject param) =>
            {
                task = param;
                task.name = "LEFT";            
            }
            );
		
    }
}
}
