/*
 * Throws the object in a random arc and lets it bounce by chaining CurveMovement arcs through the
 * OneStepEnd callback. After the last bounce, it invokes m_fallFun.
 */
using UnityEngine;

public class ItemFallGroud : MonoBehaviour
{
    public float m_fMaxXSpeed = 70;
    public float m_fMaxYSpeed = 700;
    private bool m_bInit = false;
    private float m_fG = -1500.0f;
    private float m_fXSpeed;
    private float m_fYSpeed;
    private float m_fTime;
    public float m_fMaxTime = 1;
    private int m_iStep = 0;
    public int m_iMaxStep = 3;
    public float m_fHight = 10;
    public float m_fReboundstrength = 0.7f;
    private float m_fFallYSpeed;
    public CurveMovementMsg m_fallFun;
	// Use this for initialization
	void Start ()
    {
        if (!m_bInit)
        {
            RandomMoveInfo();
            m_bInit = true;
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    void RandomMoveInfo()
    {
        m_fXSpeed = Random.Range(m_fMaxXSpeed / 2, m_fMaxXSpeed);
        m_fYSpeed = Random.Range(m_fMaxYSpeed * 0.7f, m_fMaxYSpeed);
        if (Random.Range(0, 2) == 0)
        {
            m_fXSpeed = -m_fXSpeed;
        }
        m_fG = Random.Range(m_fG / 2, m_fG);
        // The first flight time is the rise-and-fall time plus height over speed. With a speed of
        // 700 and gravity of -1500, 700/1500*2 + 10/700 is about 0.95 s; m_fFallYSpeed is then the
        // negative landing speed.
        m_fTime = m_fYSpeed / -m_fG * 2 + (m_fHight / m_fYSpeed);
        m_iStep = 0;
        CurveMovement.AnyMovement(gameObject, m_fXSpeed, m_fYSpeed, 0, m_fG, m_fTime, E_PositionType.eLocal, OneStepEnd);
        m_fFallYSpeed = m_fYSpeed + m_fG * m_fTime;
    }

    void OneStepEnd(CurveMovement param)
    {
        // With the default strength, each rebound keeps 70% of the landing speed, up to m_iMaxStep
        // bounces. The sideways speed is halved after each new arc starts.
        m_fYSpeed = Mathf.Abs(m_fFallYSpeed) * m_fReboundstrength;

        if (m_iStep < m_iMaxStep && m_fYSpeed > 1e-06f)
        {
            m_fTime = m_fYSpeed / -m_fG * 2;
            CurveMovement.AnyMovement(gameObject, m_fXSpeed, m_fYSpeed, 0, m_fG, m_fTime, E_PositionType.eLocal, OneStepEnd);
            m_fFallYSpeed = m_fYSpeed + m_fG * m_fTime;
            m_fXSpeed = m_fXSpeed / 2;
            m_iStep++;
        }
        else
        {
            if (null != m_fallFun)
            {
                m_fallFun(param);
            }
        }
    }
}
