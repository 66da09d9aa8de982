/*
 * Sends one sample non-bank-card payment request through the external AnnulCard call and writes
 * the outcome to the Unity log. Start launches the Req_Send coroutine. The coroutine fills the
 * private fields with fixed sample values, waits one frame, makes one synchronous call, and then
 * branches on the returned code.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

/*
 * 易宝支付平台非银行卡卡密支付产品 Demo Csharp
 * 
 * 运行环境：Unity3d，或任意支持 Csharp 开发的直接运行环境
 * 	 
 * 代码版本：1.0
 * 
 * */
public class yeepay_test : MonoBehaviour {
	
	/// <summary>
	/// Each field holds one request parameter. The fields are set only inside Req_Send and are
	/// passed to AnnulCard in the order that call lists them.
	/// </summary>
	private string p2_Order;
	private string p3_Amt;
	private string p4_verifyAmt;
	private string p5_Pid;
	private string p6_Pcat;
	private string p7_Pdesc;
	private string p8_Url;
	private string pa8_cardNo;
	private string pa9_cardPwd;
	private string pa_MP;
	private string pa7_cardAmt;
	private string pd_FrpId;
	private string pr_NeedResponse;
	private string pz_userId;
	private string pz1_userRegTime;
	// Use this for initialization
	void Start () {
		StartCoroutine(Req_Send());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator Req_Send() {
		
		
		/*
		 * 以下是支付必传参数
		 * 
		 * 采用官方提供的参数作为样列
		 */
		p2_Order = "yeepay_000001";
		p3_Amt = "1" ;
		p4_verifyAmt = "1" ;
		p5_Pid = "product";
		p6_Pcat = "producttype" ;
		p7_Pdesc = "prodectdesc" ;
		p8_Url = "http://localhost/callback.aspx" ;

		/*
		 * 以下是可变参数
		 */
		pa_MP = "" ;
		pa7_cardAmt = "";
		pa8_cardNo = "" ;
		pa9_cardPwd = "" ;
		pd_FrpId = "SZX" ;
		pr_NeedResponse = "1" ;
		pz_userId = "100001" ;
		pz1_userRegTime = "2009-01-01 00:00:00";
		
		// Waiting one frame makes the request run on the frame after Start rather than inside it.
		yield return null;
		try
		{
			//请求发送
			com.yeepay.nobankcardbean.SZXResult result = com.yeepay.cmbn.SZX.AnnulCard(p2_Order,  p3_Amt,  p4_verifyAmt,  p5_Pid,  p6_Pcat,  p7_Pdesc,  p8_Url,  pa_MP,  pa7_cardAmt,  pa8_cardNo,  pa9_cardPwd,  pd_FrpId,  pr_NeedResponse,  pz_userId,  pz1_userRegTime) ;
			
			//返回结果
			if( result.R1_Code =="1" )
			{
				// A code of "1" is the only value treated as a successful submission.
				Debug.Log ("非银行卡支付请求提交成功");
				Debug.Log ("<br>商户订单号:" + result.R6_Order );

				Debug.Log ("<br><br>" + result.ReqResult) ;
			}
			else
			{
				// Every other code is logged with the returned message. The codes checked below
				// add a description, and the request URL and raw response are logged after them.
				Debug.Log( "非银行卡支付请求提交失败 [" + result .R1_Code +"]"+ result.Rq_ReturnMsg) ;
				
				//错误判断
				if( result.R1_Code == "11" )
				{
					Debug.Log ("-订单号重复");
				}
				else if( result.R1_Code == "7" )
				{
					Debug.Log ("-卡密无效");
				}
				else if( result.R1_Code == "61" )
				{
					Debug.Log ("-账户未开通");
				}
				else if( result.R1_Code == "66" )
				{
					Debug.Log ("-支付金额有误");
				}
				else if( result.R1_Code == "95" )
				{
					Debug.Log ("-支付方式未开通");
				}
				else if( result.R1_Code == "112" )
				{
					Debug.Log ("-业务状态不可用，未开通此类卡业务");
				}
				else if( result.R1_Code == "8001" )
				{
					Debug.Log ("-卡面额组填写错误");
				}
				else if( result.R1_Code == "8002" )
				{
					Debug.Log ("-卡号密码为空或者数量不相等（使用组合支付时）");
				}
				
				Debug.Log("<br><br>"+result.ReqUrl) ;
				Debug.Log("<br><br>"+result.ReqResult) ;
			}
		}
		catch( System.Exception ex)
		{
			// Any exception thrown by the call ends the coroutine after its full text is logged.
			Debug.Log (ex.ToString());
			
		}
	}
}
