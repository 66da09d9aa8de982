// Stand-in for Yeepay's non-bank-card payment library (com.yeepay.cmbn.SZX): it builds the signed ChargeCardDirect
// request as the library does and answers as Yeepay's gateway would refuse it: no card number or password gives 8002,
// anything else 61 (the merchant account is not open). Nothing is sent off this machine and no card is ever charged.
using System;
using System.Security.Cryptography;
using System.Text;

namespace com.yeepay.nobankcardbean
{
	public class SZXResult
	{
		public string R1_Code;			//结果码
		public string R6_Order;			//商户订单号
		public string Rq_ReturnMsg;		//结果说明
		public string ReqUrl;			//请求地址
		public string ReqResult;		//返回内容
	}
}

namespace com.yeepay.cmbn
{
	using com.yeepay.nobankcardbean;

	public static class SZX
	{
		const string NodeAuthorizationURL = "https://www.yeepay.com/app-merchant-proxy/command.action";
		public static string p1_MerId = string.Empty;	//商户编号 (未开通)
		public static string keyValue = string.Empty;	//商户密钥

		public static SZXResult AnnulCard(string p2_Order, string p3_Amt, string p4_verifyAmt, string p5_Pid, string p6_Pcat,
			string p7_Pdesc, string p8_Url, string pa_MP, string pa7_cardAmt, string pa8_cardNo, string pa9_cardPwd,
			string pd_FrpId, string pr_NeedResponse, string pz_userId, string pz1_userRegTime)
		{
			string[] names = { "p0_Cmd", "p1_MerId", "p2_Order", "p3_Amt", "p4_verifyAmt", "p5_Pid", "p6_Pcat", "p7_Pdesc", "p8_Url",
				"pa_MP", "pa7_cardAmt", "pa8_cardNo", "pa9_cardPwd", "pd_FrpId", "pr_NeedResponse", "pz_userId", "pz1_userRegTime" };
			string[] values = { "ChargeCardDirect", p1_MerId, p2_Order, p3_Amt, p4_verifyAmt, p5_Pid, p6_Pcat, p7_Pdesc, p8_Url,
				pa_MP, pa7_cardAmt, pa8_cardNo, pa9_cardPwd, pd_FrpId, pr_NeedResponse, pz_userId, pz1_userRegTime };

			StringBuilder url = new StringBuilder(NodeAuthorizationURL + "?");
			for (int i = 0; i < names.Length; i++)
			{
				url.Append(names[i]).Append('=').Append(Uri.EscapeDataString(values[i] ?? string.Empty)).Append('&');
			}
			using (HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(keyValue)))
			{
				byte[] mac = hmac.ComputeHash(Encoding.UTF8.GetBytes(string.Concat(values)));
				url.Append("hmac=").Append(BitConverter.ToString(mac).Replace("-", string.Empty).ToLowerInvariant());
			}

			SZXResult result = new SZXResult();
			result.R6_Order = p2_Order;
			result.ReqUrl = url.ToString();
			if (string.IsNullOrEmpty(pa8_cardNo) || string.IsNullOrEmpty(pa9_cardPwd))
			{
				result.R1_Code = "8002";
				result.Rq_ReturnMsg = "卡号密码为空或者数量不相等";
			}
			else
			{
				result.R1_Code = "61";
				result.Rq_ReturnMsg = "账户未开通";
			}
			result.ReqResult = "r0_Cmd=ChargeCardDirect\nr1_Code=" + result.R1_Code + "\nr6_Order=" + p2_Order + "\nrq_ReturnMsg=" + result.Rq_ReturnMsg;
			return result;
		}
	}
}
