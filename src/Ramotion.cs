using UnityEngine;

public class Ramotion : MonoBehaviour {
    public float m_angle;
    public Vector3 m_fasion;

	// Use this for initialization
	void Start () {
        // An angle left at 0 becomes 30 degrees per second around m_fasion.
        if (m_angle == 0)
        {
            m_angle = 30f;
        }
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(m_fasion, m_angle * Time.deltaTime);
 	}
}
