/*
 * Base for characters that wander the city map, linking a CityMapMove for motion and an
 * AnimationStep for clips to CityMap occupancy. Each object claims one destination node at a time
 * and frees the previous one, so RandEmptyBoxID steers other objects away from it. Movement
 * callbacks arrive in MoveControl. The start of each step switches to the matching directional run
 * or walk clip and updates the current node. The end of the route goes to BaseMoveEnd, which
 * either plays a deferred stay or calls the subclass's MoveEnd. Subclasses must call Init before
 * any movement method.
 */
using UnityEngine;

public abstract class CityObject : MonoBehaviour
{
    /// <summary>
    /// The node this object has claimed as the end of its current move.
    /// </summary>
    protected int m_iDestinationMapID;
    /// <summary>
    /// The node the object stands on or is heading to, updated as each step begins; moves are
    /// routed from here.
    /// </summary>
    protected int m_iCurMapID;

    public string m_strRunRightTop  ="ro_run_shangyou";
    public string m_strRunLeftTop   ="ro_run_shangzuo";
    public string m_strRunRightBottom ="ro_run_xiayou";
    public string m_strRunLeftBottom  ="ro_run_xiazuo";

    public string m_strStayRightTop    ="ro_stay_shangyou";
    public string m_strStayLeftTop     ="ro_stay_shangzuo";
    public string m_strStayRightBottom ="ro_stay_xiayou";
    public string m_strStayLeftBottom  ="ro_stay_xiazuo";

    public string m_strWalkRightTop    ="ro_walk_shangyou";
    public string m_strWalkLeftTop     ="ro_walk_shangzuo";
    public string m_strWalkRightBottom ="ro_walk_xiayou";
    public string m_strWalkLeftBottom  ="ro_walk_xiazuo";

    /// <summary>
    /// Stay duration stored while moving; BaseMoveEnd replays it when m_bStopMove is set.
    /// </summary>
    int m_iStayTime = 0;
    
    public int m_iStayFBS = 6;
    public int m_iWalkFBS =6;
    public int m_iRunFBS = 6;
    public int m_iWalkSpeed = 30;
    public int m_iRunSpeed = 70;
    bool m_bStopMove = false;

    E_BaseMoveState m_eBaseMoveState;
    E_BaseState m_eBaseState;

    AnimationStep m_AnimationControl;
    CityMapMove m_moveControl;

    /// <summary>
    /// Finds the AnimationStep on this object or a child and the CityMapMove on this object, places
    /// the object at the node and claims the node. CityMap's tables must already be built.
    /// </summary>
    protected void Init(int iMapID)
    {
        m_AnimationControl = this.GetComponentInChildren<AnimationStep>();
        m_moveControl = this.GetComponent<CityMapMove>();

        m_iCurMapID = iMapID;
        m_iDestinationMapID = iMapID;
        Vector3 position = CityMap.GetPositon(iMapID);
        transform.localPosition = CityMap.AdjustZ(position);
        CityMap.SetBoxFull(iMapID, this);

    }

    /// <summary>
    /// Picks a clip from the signs of the velocity, with zero counting as left or bottom. In eStay
    /// nothing changes. The final else is reached only when a speed is NaN.
    /// </summary>
    void MoveDirectionChange(float xSpeed, float ySpeed)
    {
        if (m_eBaseMoveState == E_BaseMoveState.eRun)
        {
            if (xSpeed > 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strRunRightTop, m_iRunFBS, null);
            }
            else if (xSpeed > 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strRunRightBottom, m_iRunFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strRunLeftTop, m_iRunFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strRunLeftBottom, m_iRunFBS, null);
            }
            else
            {
                Debug.LogWarning("x =" + xSpeed + "::y =" + ySpeed);
            }
        }
        else if (m_eBaseMoveState == E_BaseMoveState.eWalk)
        {
            if (xSpeed > 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkRightTop, m_iWalkFBS, null);
            }
            else if (xSpeed > 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkRightBottom, m_iWalkFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkLeftTop, m_iWalkFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkLeftBottom, m_iWalkFBS, null);
            }
            else
            {
                Debug.LogWarning("x =" + xSpeed + "::y =" + ySpeed);
            }
        }
        
    }

    /// <summary>
    /// CityMapMove sends eStepEnd as each step begins, so curID is the node being approached.
    /// </summary>
    void MoveControl(int curID, float xSpeed, float ySpeed, CityMoveMsgType msgType)
    {
        if (msgType == CityMoveMsgType.eStepEnd)
        {
            MoveDirectionChange(xSpeed, ySpeed);
            m_iCurMapID = curID;
        }
        else if (msgType == CityMoveMsgType.eLineEnd)
        {
            BaseMoveEnd();
        }
    }

    protected void ChangeAnimation(string strName, int iFBS, int iTime)
    {
        if (iTime == 0)
        {
            m_AnimationControl.InitAnimation(strName, iFBS, null);
        }
        else
        {
            m_AnimationControl.InitAnimationTime(strName, iFBS, iTime, BaseMoveEnd);
        }
    }

    /// <summary>
    /// Called at the end of a route and as the callback for timed animations. A stay requested
    /// mid-move plays here; CityMapMove has already cleared its moving flag, so Stay does not defer
    /// again.
    /// </summary>
    void BaseMoveEnd()
    {
        if (m_bStopMove)
        {
            m_eBaseMoveState = E_BaseMoveState.eStay;
            Stay(m_iStayTime);
        }
        else
        {
            m_eBaseMoveState = E_BaseMoveState.eStay;
            MoveEnd();
        }
        
    }

    protected abstract void MoveEnd();

    /// <summary>
    /// Random.Range(0,3) yields 0, 1 or 2. One time in three the object stays for 5 to 9 seconds;
    /// otherwise it walks to a random unclaimed node.
    /// </summary>
    public virtual void BaseAI()
    {
        int iRand =Random.Range(0, 3);
        switch(iRand)
        {
            case 0:
                int iTime = Random.Range(5,10);
                Stay(iTime);
                break;
            case 1:
                WalkToRandID();
                break;
            case 2:
                WalkToRandID();
                break;
        }

    }

    /// <summary>
    /// If another object already claimed the target, that object is sent running elsewhere before
    /// this one claims the target. Unity's bool conversion treats a destroyed object as absent.
    /// </summary>
    public void WalkTo(int iMapID)
    {
        m_eBaseMoveState = E_BaseMoveState.eWalk;
        m_moveControl.StartMove(m_iCurMapID, iMapID, m_iWalkSpeed, MoveControl);
        
        CityObject cityObject = CityMap.GetBoxItem(iMapID);
        if (cityObject)
        {
            cityObject.RunToRandID();
        }
        ChangeDestination(iMapID);
    }

    /// <summary>
    /// Freeing before claiming keeps the claim in place when iMapID equals the current destination.
    /// </summary>
    protected void ChangeDestination(int iMapID)
    {
        CityMap.SetBoxEmpty(m_iDestinationMapID);
        m_iDestinationMapID = iMapID;
        CityMap.SetBoxFull(m_iDestinationMapID, this);
    }

    /// <summary>
    /// With no unclaimed node, RandEmptyBoxID returns 0.
    /// </summary>
    public void WalkToRandID()
    {
        int iTemp = CityMap.RandEmptyBoxID();
        m_eBaseMoveState = E_BaseMoveState.eWalk;
        m_moveControl.StartMove(m_iCurMapID, iTemp, m_iWalkSpeed, MoveControl);
        
        ChangeDestination(iTemp);
    }

    public void RunToRandID()
    {
        int iTemp = CityMap.RandEmptyBoxID();
        m_eBaseMoveState = E_BaseMoveState.eRun;
        m_moveControl.StartMove(m_iCurMapID, iTemp, m_iRunSpeed, MoveControl);
        
        ChangeDestination(iTemp);
    }

    public void RunTo(int iMapID)
    {
        m_eBaseMoveState = E_BaseMoveState.eRun;
        m_moveControl.StartMove(m_iCurMapID, iMapID, m_iRunSpeed, MoveControl);
        ChangeDestination(iMapID);
    }
    
    /// <summary>
    /// While moving, only the request is stored, and BaseMoveEnd replays it when the route ends. A
    /// positive iTime plays a timed clip that ends in BaseMoveEnd; zero or less plays the clip with
    /// no end callback.
    /// </summary>
    public void Stay(int iTime)
    {
        if (m_moveControl.bIsMove)
        {
            m_bStopMove = true;
            m_iStayTime = iTime;
            return;
        }
        m_eBaseMoveState = E_BaseMoveState.eStay;
        m_iStayTime = 0;
        m_bStopMove = false;
        int iRadom = Random.Range(0, 3);
        string strAnimaitonName = string.Empty;
        switch (iRadom)
        {
            case 0:
                strAnimaitonName = m_strStayLeftBottom;
                break;
            case 1:
                strAnimaitonName = m_strStayLeftTop;
                break;
            case 2:
                strAnimaitonName = m_strStayRightBottom;
                break;
            case 3:
                strAnimaitonName = m_strStayRightTop;
                break;
        }
        if (iTime <= 0)
        {
            m_AnimationControl.InitAnimation(strAnimaitonName, m_iStayFBS, null);
        }
        else
        {
            m_AnimationControl.InitAnimationTime(strAnimaitonName, m_iStayFBS, iTime,BaseMoveEnd);
        }       
    }

    /// <summary>
    /// Runs straight to a position off the graph, reporting the claimed destination ID as the node
    /// reached.
    /// </summary>
    protected void BaseAdjustMove(Vector3 destination)
    {
        m_moveControl.AdjustMove(m_iDestinationMapID, destination, m_iRunSpeed, MoveControl);
        m_eBaseMoveState = E_BaseMoveState.eRun;
    }

    public void MakeBusy()
    {
        m_eBaseState = E_BaseState.eBusy;
    }

    public void MakeFree()
    {
        m_eBaseState = E_BaseState.eFree;
        Debug.Log(m_eBaseState);
    }

    /// <summary>
    /// StopNow sends no eLineEnd, so neither MoveEnd nor a deferred stay runs afterwards.
    /// </summary>
    protected void StopMove()
    {
        m_moveControl.StopNow();
    }

    /// <summary>
    /// Releases the claimed node so other objects can pick it.
    /// </summary>
    void OnDestroy()
    {
        CityMap.SetBoxEmpty(m_iDestinationMapID);
    }
}
