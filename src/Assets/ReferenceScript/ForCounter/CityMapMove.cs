/*
 * Moves its GameObject at constant speed along a node route, one straight step per node. StartMove
 * or AdjustMove loads m_line and arms the timer. Update then pops the next node whenever the
 * current step's time has run out, sets an x/y velocity toward that node and integrates
 * localPosition each frame. The callback receives eStepEnd with the node ID and velocity as each
 * step begins, and eLineEnd once the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityMapMove : MonoBehaviour
{
    private float m_xSpeed = 0;
    private float m_ySpeed = 0;
    private bool m_isMoving = false;
    private float m_curTime = 0;
    private float m_stepTime = 0;
    public CityMoveEndMsg m_moveEndMsg = null;

    int m_endID = 0;

    List<NodeDataEx> m_line = new List<NodeDataEx>();

    float m_maxSpeed = 50.0f;
    /// <summary>
    /// These hold the node the current step started from and the node it heads to; StartMove
    /// compares against m_formID.
    /// </summary>
    int m_formID = -1;
    int m_toID = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_isMoving)
        {
            return;
        }
        if (m_curTime > m_stepTime)
        {
            if (m_line.Count == 0)
            {
                // m_isMoving is cleared before the callback runs, so a handler that reads bIsMove
                // sees the move as finished.
                m_isMoving = false;

                if (m_moveEndMsg != null)
                {
                    m_moveEndMsg(m_endID, 0, 0, CityMoveMsgType.eLineEnd);
                }
                return;
            }

            NodeDataEx tempNode = m_line[0];
            Vector3 destination = tempNode.position;
            m_line.RemoveAt(0);

            m_formID = m_toID;
            m_toID = tempNode.iID;

            // The delta is measured from the actual position, so any overshoot from the last frame
            // is absorbed into this step.
            float tempWeith = destination.x - transform.localPosition.x;
            float tempHeight = destination.y - transform.localPosition.y;

            // Zero-length hops are skipped: a stepTime of -1 makes the next frame pop the
            // following node, and no eStepEnd is sent for this one.
            if (Mathf.Abs(tempWeith) < 0.001f && Mathf.Abs(tempHeight) < 0.001f)
            {
                m_xSpeed = 0;
                m_ySpeed = 0;
                m_curTime = 0;
                m_stepTime = -1;
                return;
            }
            else
            {

                // The larger axis moves at m_maxSpeed and the other in proportion. For example, a
                // delta of (100, 50) at speed 50 gives x 50, y 25 and a 2 s step. A zero height
                // makes the ratio infinite, which yields a y speed of 0.
                float tempNumSpeed = tempWeith / tempHeight;
                if (Mathf.Abs(tempNumSpeed) > 1)
                {
                    if (tempWeith > 0)
                    {
                        m_xSpeed = m_maxSpeed;
                    }
                    else
                    {
                        m_xSpeed = -m_maxSpeed;
                    }
                    m_ySpeed = m_xSpeed / tempNumSpeed;
                    m_stepTime = tempWeith / m_xSpeed;
                }
                else
                {
                    if (tempHeight > 0)
                    {
                        m_ySpeed = m_maxSpeed;
                    }
                    else
                    {
                        m_ySpeed = -m_maxSpeed;
                    }
                    m_xSpeed = m_ySpeed * tempNumSpeed;
                    m_stepTime = tempHeight / m_ySpeed;
                }
            }

                if (m_moveEndMsg != null) { m_moveEndMsg(tempNode.iID, m_xSpeed, m_ySpeed, CityMoveMsgType.eStepEnd); }
            m_curTime = 0;
        }
        Vector3 position = transform.localPosition;
        position.x += m_xSpeed * Time.deltaTime;
        position.y += m_ySpeed * Time.deltaTime;
        transform.localPosition = CityMap.AdjustZ(position);
        m_curTime += Time.deltaTime;
    }

    /// <summary>
    /// If the path's second node is the one this object just came from, the first node is dropped
    /// so the object turns straight back. If no path is found, m_line stays empty and any move in
    /// progress ends after its current step.
    /// </summary>
    public void StartMove(int startID, int endID, float speed, CityMoveEndMsg moveEndMsg )
    {
        m_line.Clear();
        if (!CityMap.FindPath(startID, endID, m_line))
        {
            return;
        }
        if (m_line.Count >= 2 && m_line[1].iID == m_formID)
        {
            m_line.RemoveAt(0);
        }
        m_endID = endID;
        m_maxSpeed = speed;
        m_moveEndMsg = moveEndMsg;
        m_curTime = 0;
        m_stepTime = -1;
        m_isMoving = true;
    }

    /// <summary>
    /// Moves straight to an arbitrary position as a single step reported under iMapID, bypassing
    /// the graph.
    /// </summary>
    public void AdjustMove(int iMapID, Vector3 localPosition, float speed, CityMoveEndMsg moveEndMSG)
    {
        m_line.Clear();
        NodeDataEx tempNode = new NodeDataEx();
        tempNode.iID = iMapID;
        tempNode.position = localPosition;
        m_line.Add(tempNode);
        m_endID = iMapID;
        m_maxSpeed = speed;
        m_moveEndMsg = moveEndMSG;
        m_curTime = 0;
        m_stepTime = -1;
        m_isMoving = true;
    }

    public void AdjustMove(Vector3 localPosition,float speed, CityMoveEndMsg moveEndMSG)
    {
       
       
    }

    /// <summary>
    /// The current step still finishes, and then eLineEnd is reported.
    /// </summary>
    public void StopAtNextPosition()
    {
        m_line.Clear();
    }

    /// <summary>
    /// Stops mid-step without sending eLineEnd.
    /// </summary>
    public void StopNow()
    {
        m_line.Clear();
        m_isMoving = false;
    }

    public bool bIsMove
    {
        get { return m_isMoving; }
    }

}
