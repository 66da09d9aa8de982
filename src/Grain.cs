/*
 * Models a moving point. Each call to move advances pos by its velocity times the frame time,
 * writes pos to localPosition and counts time down, returning false once time reaches zero. Update
 * is empty, so something else must call move each frame.
 */
using UnityEngine;

public class Grain : MonoBehaviour {
    public float Vx;
    public float Vy;
    public float a;
    public Vector3 pos;
    public Vector3 boundaryCenter;
    public Vector3 boundarySize;
    public float time;
    private Vector3 startPos;
	// Use this for initialization
	void Start () {
        startPos = pos;
	}
	
	// Update is called once per frame
	void Update () {

	}                              
    public bool move()
    {
        pos.x += Vx * Time.deltaTime;
        pos.y += Vy * Time.deltaTime;
        time -= Time.deltaTime;
        transform.localPosition = pos;

        if (time <= 0)
            return false;
        return true;
    }
    public static bool PointInRect(Vector3 pos, Vector3 center, Vector3 size)
    {
        float x1 = center.x - size.x / 2;
        float x2 = center.x + size.x / 2;
        float y2 = center.y + size.y / 2;
        float y1 = center.y - size.y / 2;
        // Points on the edges count as inside.
        if (pos.x <= x2 && pos.x >= x1 && pos.y <= y2 && pos.y >= y1)
            return true;
        return false;
    }
}
