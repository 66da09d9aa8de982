/*
 * Reads the device IMEI and IMSI once at start and draws both as labels each OnGUI pass.
 */
using UnityEngine;

public class TestPhoneInfo : MonoBehaviour
{
	private string szIMEI;
	private string szIMSI;
	// Use this for initialization
	void Start()
	{
		szIMEI = GetPhoneInfo.GetIMEI();
		szIMSI = GetPhoneInfo.GetIMSI();
	}
	
	void OnGUI(){
		GUILayout.Label(szIMEI);
		GUILayout.Label(szIMSI);
	}
}
