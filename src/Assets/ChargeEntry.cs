/*
 * One row of the charge shop: Init shows the diamonds plus the bonus and the price, and OnBtnBuy
 * sends a charge request with the product id only when the SDK is initialised.
 */
using UnityEngine;

public class ChargeEntry : Obj<G_ChargeData>
{
	public const float width = 700.0f;
	public const float height = 80.0f;

	public UIImageButton btnBuy;
	public UILabel lbDiamond;
    public UILabel lbRMB;

    // Use this for initialization
    void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void OnBtnBuy()
	{
		if (SdkControl.SDKStat == SdkControl.SDK_STAT.INITED)
		{
			MasterMessage.Send("SendChargeRequest", this.Data.iPID);
		}
	}

    public override void Init(G_ChargeData data)
    {
		base.Init(data);

        lbDiamond.text = data.iDiamond + " + " + data.iExtern;

        int iRate;
        // An unparsable rate falls back to 1. The price is iRMB times the rate, for example 6 × 10
        // = 60, followed by the unit string.
        if(!int.TryParse(ResData.getString("charge.rate", "1"), out iRate))
        {
            iRate = 1;
        }
        string sUnit = ResData.getString("charge.unit", " 元");
        lbRMB.text = (data.iRMB * iRate).ToString() + sUnit;
    }
}
