/*
 * Maintains one live connection to the platform server and carries the account login,
 * registration, fast login and account binding exchanges over it. The static m_oldConect points at
 * the current component. Static helpers such as ConnectPlatform, Send and Close work through it,
 * and a newly added component connects in its Start. Every frame, Update polls the socket state:
 * the first connected frame fires the stored callback, and later frames take one incoming message
 * and dispatch it by main and sub ID to a handler that updates PlayerInfo, opens panels or shows
 * messages, and often calls Close. Network errors trigger timed reconnects, and outgoing requests
 * are packed into fixed-size marshaled structs with device details copied into bounded byte
 * arrays.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Text;

public class PlatformServer : MonoBehaviour
{
    /// <summary>
    /// Socket owned by this component instance; static members reach it only through m_oldConect.
    /// </summary>
    private CCSocket m_socket = new CCSocket();
    /// <summary>
    /// Number of timed reconnect attempts made before the network message appears; see the
    /// NSNetError branch of CheckNetState for the count trace.
    /// </summary>
    private const int RECONNECT_TIME = 3;
    /// <summary>
    /// Seconds of accumulated Time.deltaTime that must be exceeded, strictly, between two reconnect
    /// attempts.
    /// </summary>
    private const int RECONNECT_SPACE = 3;

    /// <summary>
    /// Set by ConnectServer and cleared on the first frame that sees NSConnected, so the
    /// connect-time work in CheckNetState runs once per connect rather than every frame.
    /// </summary>
    private bool m_bStartConnect = false;

	/// <summary>
	/// Static so it survives replacing the component: ConnectPlatform stores it before the new
	/// PlatformServer exists, and CheckNetState invokes and clears it on the first connected frame.
	/// </summary>
	public static ConnectedCallBack m_connectedCallBack = null;

    /// <summary>
    /// Raw announcement bytes from the server; static, so strBroadInfo can still read them after
    /// Close destroys the component.
    /// </summary>
    private static byte[] m_broadInfo;

    /// <summary>
    /// Counts reconnect attempts on NSNetError; no shown code resets it, so the count carries over
    /// for the life of the component.
    /// </summary>
    private int m_iReconnectTime = 0;
    /// <summary>
    /// Seconds accumulated since the last reconnect attempt; reset to zero whenever an attempt is
    /// made.
    /// </summary>
    private float m_fReconnectSpace=0;

    /// <summary>
    /// The current PlatformServer; null means no connection, which GetNS reports as NSNetClose.
    /// </summary>
    private static PlatformServer m_oldConect = null;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Clears the cached game server list so the next login reply starts from empty;
        // ManageLoginFinish clears it again before filling it.
        ServerListPanel.m_gameServerList.Clear();

        // Only one component may own the platform connection, so an older one still registered is
        // destroyed before this one takes over.
        if (m_oldConect != null)
        {
            GameObject.Destroy(m_oldConect);
            m_oldConect = null;
        }

        m_oldConect = this;
        // Because the connection is opened here, adding the component, as ConnectPlatform does, is
        // what starts a connection. NetWaiting stays shown until CheckNetState sees NSConnected.
        ConnectServer(GetPlatformIPAddr(), GetPlatformPort());
        
        NetWaiting.Show();
    }

    // Update is called once per frame
    void Update()
    {
        CheckNetState();
    }

    /// <summary>
    /// Tears down the connection: closes the socket, destroys the component, clears the static
    /// reference and hides the waiting indicator. Afterwards GetNS reports NSNetClose, and
    /// ConnectPlatform builds a new component on its next call.
    /// </summary>
    public static void Close()
    {
        if (m_oldConect != null)
        {
            m_oldConect.m_socket.Close();
        }
        GameObject.Destroy(m_oldConect);        
        m_oldConect = null;
        NetWaiting.Hide();
    }

    /// <summary>
    /// Returns NSNetClose when no component exists, so callers treat "never connected" and "closed"
    /// alike.
    /// </summary>
    public static NetState GetNS()
    {
        if (m_oldConect == null)
        {
            return NetState.NSNetClose;
        }
        return m_oldConect.m_socket.GetNS();
    }

    #region 平台操作

    /// <summary>
    /// Runs callBack once a platform connection is up. When already connected, it runs at once.
    /// While connecting, it replaces any stored callback, even with null, and runs when
    /// CheckNetState sees the connection. Otherwise the old component is destroyed and a new one is
    /// added to the login object.
    /// </summary>
    public static void ConnectPlatform( ConnectedCallBack callBack=null)
    {
        NetWaiting.Show();

        NetState ns = GetNS();

        if (ns == NetState.NSConnected)
        {
            if (callBack != null)
            {
                callBack();
            }
        }
        else if (ns == NetState.NSConnecting)
        {
            // Overwrites the stored callback, so only the most recent caller during one connect
            // attempt is called back.
            m_connectedCallBack = callBack;
        }
        else
        {
            if (m_oldConect != null)
            {
                GameObject.Destroy(m_oldConect);
                m_oldConect = null;
            }
            // In the reconnect case a null callBack leaves any previously stored callback in
            // place.
            if (callBack != null)
            {
                m_connectedCallBack = callBack;
            }
            // The new component's Start registers it as m_oldConect and connects, so nothing more
            // is needed after AddComponent.
            GameObject newHandle = InitLoginScenes.GetNetLogin();
            newHandle.AddComponent<PlatformServer>();
        }
    }

    /// <summary>
    /// 连接平台服
    /// </summary>
    /// <param name="strIP"></param>
    /// <param name="iPort"></param>
    private void ConnectServer(string strIP, uint iPort)
    {
        Debug.Log("Connect to Platform >> " + strIP + ":" + iPort);
        
        try
        {
            // IPAddress.Parse serves only as a test. A string that is not an IP literal throws
            // FormatException, and the catch retries it with ConnectHost. For example, a
            // dotted-quad address goes to ConnectIP and a domain name goes to ConnectHost.
            System.Net.IPAddress.Parse(strIP);

            m_socket.ConnectIP(strIP, (int)iPort);
        }
        catch (FormatException e)
        {
            m_socket.ConnectHost(strIP,(int)iPort);
            Debug.Log(e.Message + " Try Host.");
        }
        
        // Set after either path so the next NSConnected state is handled as a fresh connect in
        // CheckNetState.
        m_bStartConnect = true;
    }

    /// <summary>
    /// Sends only when the current component's socket is NSConnected; otherwise it logs an error
    /// and drops the data.
    /// </summary>
    public static void Send(uint mainID, uint subID, byte[] data, uint dataLen)
    {
        if (m_oldConect != null)
        {
            if (m_oldConect.m_socket.GetNS() != NetState.NSConnected)
            {
                Debug.LogError("not connect !");
                return;
            }
            m_oldConect.m_socket.Send(mainID, subID, data, dataLen);

            Debug.Log("plat >> :" + mainID + "," + subID);
            // The waiting indicator is keyed by mainID and subID; AnalysisServerReply hides it
            // with the IDs of each incoming reply.
            NetWaiting.Show(mainID, subID);
        }
        else
        {
            Debug.LogError("not connect !");
        }
    }

    /// <summary>
    /// 根据模式获取平台服IP地址
    /// </summary>
    /// <returns></returns>
    private static string GetPlatformIPAddr()
    {
        // PatchChecker.underVersion chooses between the two configured addresses: true gives
        // m_platformServerIP and false gives m_strTestPlatformIP. The port returned by
        // GetPlatformPort is the same in both cases.
        if (PatchChecker.underVersion)
        {
            return VersionDefine.m_platformServerIP;
        }
		else
		{
			return VersionDefine.m_strTestPlatformIP;
		}
    }

    /// <summary>
    /// 根据模式获取平台服口
    /// </summary>
    /// <returns></returns>
    private static uint GetPlatformPort()
    {
        return VersionDefine.m_dwPlatServerPort;
    }

    /// <summary>
    /// 发送登录信息
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strPasswordMD5"></param>
    public static void SendLoginInfo(string strName, string strPasswordMD5)
    {
        // Only part of LoginInfo is filled here: machine ID, name, resolution, OS, memory, MAC and
        // channel. SetLoginInfo, which the other senders use, also fills mobile, IMSI, IMEI,
        // sub-channel and network type.
        LoginInfo info = new LoginInfo();
        {
            info.iRpt = 0;

            info.cMachineID = GetMachineID();
            info.cMachineName = GetMachineName();
            info.cResolutionRatio = GetResolutionRatio();
            info.cOS = GetOS();
            info.iMemery = GetPhoneInfo.GetRamSize();
            info.cMac = GetMac();
            info.iFormChanneID = GetPhoneInfo.GetVandorID();
        }

        // The test uses the name's character count. More than 32 characters uses CMD_PS_LoginEx,
        // which takes the strings directly and is sent with the serialized buffer's own length;
        // otherwise the fixed-size CMD_PS_Login is used. A null strName throws here.
        if (strName.Length > 32)
        {
            CMD_PS_LoginEx passWord = new CMD_PS_LoginEx();
            passWord.cUserAccount = strName;
            passWord.cUserPassWord = strPasswordMD5;
            passWord.loginInfo = info;

            byte[] InfoBuffer = Converter.StructToBytes(passWord);

            Send((uint)MainSubID.UI_MAIN_ID_LOGONPLAZA, (uint)MainSubID.ASS_MAIN_LOGON_ACCOUNTS, InfoBuffer, (uint)InfoBuffer.Length);
        }
        else
        {
            CMD_PS_Login passWord = new CMD_PS_Login();
            // Buffers are allocated at the field sizes and the UTF-8 bytes are copied in, capped
            // at MaxNameLen and MaxPsswordLen, and unused bytes stay zero. For example, the
            // 8-character ASCII name "player01" fills bytes 0-7 and leaves the rest zero.
            passWord.cUserAccount = new byte[CMD_PS_Login.StrUserAccountLen];
            passWord.cUserPassWord = new byte[CMD_PS_Login.StrPassWordLen];
            byte[] Utf8Name = System.Text.Encoding.UTF8.GetBytes(strName);
            System.Array.Copy(Utf8Name, 0, passWord.cUserAccount, 0, (Utf8Name.Length < CMD_PS_Login.MaxNameLen ? Utf8Name.Length : CMD_PS_Login.MaxNameLen));
            Utf8Name = System.Text.Encoding.UTF8.GetBytes(strPasswordMD5);
            System.Array.Copy(Utf8Name, 0, passWord.cUserPassWord, 0, (Utf8Name.Length < CMD_PS_Login.MaxPsswordLen ? Utf8Name.Length : CMD_PS_Login.MaxPsswordLen));
            passWord.loginInfo = info;

            byte[] InfoBuffer = Converter.StructToBytes(passWord);

            // The length sent is Marshal.SizeOf of the struct, not the buffer length used in the
            // long-name branch.
            Send((uint)MainSubID.UI_MAIN_ID_LOGONPLAZA, (uint)MainSubID.ASS_MAIN_LOGON_ACCOUNTS, InfoBuffer, (uint)Marshal.SizeOf(passWord));
        }

        // PlayerInfo is updated even if Send dropped the request for lack of a connection. The
        // stored account and password are the raw arguments, not the truncated byte copies.
        PlayerInfo.m_loginType = E_LoginType.NomalLogin;

        PlayerInfo.m_strAccount = strName;
        PlayerInfo.m_strPasswordMD5 = strPasswordMD5;
    }

    /// <summary>
    /// 发送注册信息
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strPasswordMD5"></param>
    public static void SendRegisterInfo(string strName, string strPasswordMD5)
    {
        // A null or empty name leaves the account field all zero instead of failing.
        CMD_PS_Register passWord = new CMD_PS_Register();
        passWord.cUserAccount = new byte[CMD_PS_Login.StrUserAccountLen];
        passWord.cUserPassWord = new byte[CMD_PS_Login.StrPassWordLen];
        byte[] Utf8Name = null;
        if (strName != null && strName != string.Empty)
        {
            Utf8Name = System.Text.Encoding.UTF8.GetBytes(strName);
            System.Array.Copy(Utf8Name, passWord.cUserAccount, (Utf8Name.Length < CMD_PS_Login.MaxNameLen ? Utf8Name.Length : CMD_PS_Login.MaxNameLen));
        }

        // A null password is skipped and an empty one copies nothing, so the field stays zero in
        // either case.
        if (strPasswordMD5 != null && strPasswordMD5 != null)
        {
            Utf8Name = System.Text.Encoding.UTF8.GetBytes(strPasswordMD5);

            System.Array.Copy(Utf8Name, passWord.cUserPassWord, (Utf8Name.Length < CMD_PS_Login.MaxPsswordLen ? Utf8Name.Length : CMD_PS_Login.MaxPsswordLen));
        }

        // Fills the device details in place through the ref field of the request struct.
        SetLoginInfo(ref passWord.loginInfo);

        byte[] InfoBuffer = Converter.StructToBytes(passWord);

        Send((uint)MainSubID.UI_MAIN_ID_LOGONPLAZA, (uint)MainSubID.ASS_MAIN_LOGON_REGISTER, InfoBuffer, (uint)Marshal.SizeOf(passWord));

        // Set after Send, so it applies whether or not the request actually went out.
        PlayerInfo.m_loginType = E_LoginType.RegisterLogin;

        PlayerInfo.m_strAccount = strName;
        PlayerInfo.m_strPasswordMD5 = strPasswordMD5;
    }

    /// <summary>
    /// 发送快速登录信息
    /// </summary>
    /// <param name="strAccount"></param>
    /// <param name="strPasswordMD5"></param>
    public static void SendFastLoginInfo(string strAccount, string strPasswordMD5)
    {
        // Uses the same packing as registration, but an empty account or password is logged. The
        // request is still sent, with a zero field.
        CMD_PS_FastLogin passWord = new CMD_PS_FastLogin();
        passWord.cUserAccount = new byte[CMD_PS_Login.StrUserAccountLen];
        passWord.cUserPassWord = new byte[CMD_PS_Login.StrPassWordLen];
        byte[] Utf8Name = null;
        if (strAccount != null && strAccount != string.Empty)
        {
            Utf8Name = System.Text.Encoding.UTF8.GetBytes(strAccount);
            System.Array.Copy(Utf8Name, passWord.cUserAccount, (Utf8Name.Length < CMD_PS_Login.MaxPsswordLen ? Utf8Name.Length : CMD_PS_Login.MaxPsswordLen));
        }
        else
        {
            Debug.Log("error machine :");
        }

        if (strPasswordMD5 != null && strPasswordMD5 != string.Empty)
        {
            Utf8Name = System.Text.Encoding.UTF8.GetBytes(strPasswordMD5);
            System.Array.Copy(Utf8Name, passWord.cUserPassWord, (Utf8Name.Length < CMD_PS_Login.MaxPsswordLen ? Utf8Name.Length : CMD_PS_Login.MaxPsswordLen));
        }
        else
        {
            Debug.Log("error password :");
        }

        SetLoginInfo(ref passWord.loginInfo);

        byte[] InfoBuffer = Converter.StructToBytes(passWord);

        // Does not set PlayerInfo.m_loginType; the parameterless overload sets FastLogin after
        // calling this.
        Send((uint)MainSubID.UI_MAIN_ID_LOGONPLAZA, (uint)MainSubID.ASS_MAIN_LOGON_FAST_ACCOUNTS, InfoBuffer, (uint)Marshal.SizeOf(passWord));
    }

    /// <summary>
    /// 快速加载
    /// </summary>
    public static void SendFastLoginInfo()
    {
        string strAccount = string.Empty;
        string strPassword = string.Empty;
        // CreateFastLoginInfo fills both strings by reference. They start empty, so if it leaves
        // them untouched the overload above logs errors and sends zero fields.
        PlayerInfo.CreateFastLoginInfo(ref strAccount, ref strPassword);

        Debug.LogError(strAccount);
        SendFastLoginInfo(strAccount,strPassword);


        // Set after sending, so it applies even if Send dropped the request.
        PlayerInfo.m_loginType = E_LoginType.FastLogin;
    }

    /// <summary>
    /// 发送绑定账号信息
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strPasswordMD5"></param>
    public static void SendBindAccountInfo(string strOldName, string strName, string strPasswordMD5)
    {
        // Packs the old account, new account and new password hash into fixed fields, each capped
        // at its Max length and followed by zeros. There are no null checks, and
        // Encoding.UTF8.GetBytes throws ArgumentNullException for a null argument.
        CMD_PS_BindAccount BindAccount = new CMD_PS_BindAccount();
        BindAccount.cOldAccount = new byte[CMD_PS_Login.StrUserAccountLen];
        BindAccount.cNewAccount = new byte[CMD_PS_Login.StrUserAccountLen];
        BindAccount.cNewPassWord = new byte[CMD_PS_Login.StrPassWordLen];

        byte[] Utf8Name = System.Text.Encoding.UTF8.GetBytes(strOldName);
        System.Array.Copy(Utf8Name, BindAccount.cOldAccount, (Utf8Name.Length < CMD_PS_Login.MaxNameLen ? Utf8Name.Length : CMD_PS_Login.MaxNameLen));

        Utf8Name = System.Text.Encoding.UTF8.GetBytes(strName);
        System.Array.Copy(Utf8Name, BindAccount.cNewAccount, (Utf8Name.Length < CMD_PS_Login.MaxNameLen ? Utf8Name.Length : CMD_PS_Login.MaxNameLen));

        Utf8Name = System.Text.Encoding.UTF8.GetBytes(strPasswordMD5);
        System.Array.Copy(Utf8Name, BindAccount.cNewPassWord, (Utf8Name.Length < CMD_PS_Login.MaxPsswordLen ? Utf8Name.Length : CMD_PS_Login.MaxPsswordLen));

        byte[] InfoBuffer = Converter.StructToBytes(BindAccount);

        Send((uint)MainSubID.UI_MAIN_ID_LOGONPLAZA, (uint)MainSubID.ASS_MAIN_LOGON_BIND_ACCOUNTS, InfoBuffer, (uint)Marshal.SizeOf(BindAccount));
    }

    #endregion

    #region 更新网络状态

    /// <summary>
    /// Called every frame from Update and acts on the socket state; NSConnecting and NSNetClose do
    /// nothing.
    /// </summary>
    private void CheckNetState()
    {
        NetState ns = m_socket.GetNS();
        switch (ns)
        {
			case NetState.NSConnecting:
				break;
            case NetState.NSConnected:
                {
                    // On the first connected frame after ConnectServer, this hides the waiting
                    // indicator, calls m_socket.Receive, then runs and clears the stored callback
                    // so it fires once. Later frames read replies instead.
                    if (m_bStartConnect)
                    {
                        m_bStartConnect = false;

                        NetWaiting.Hide();

                        m_socket.Receive();
                        if (m_connectedCallBack != null)
                        {
                            m_connectedCallBack();
                            m_connectedCallBack = null;
                        }
                    }
                    else
                    {
                        // One message is taken per call, so a burst of replies is spread over
                        // several frames.
                        AnalysisServerReply();
                    }
                }
                break;
            // Trace with both constants at 3: while the count is 0 to 3, deltaTime accumulates,
            // and each time it exceeds 3 s the count rises and ReConnect runs. That gives four
            // attempts about 3 s apart, taking the count to 4. On the next error frame the count
            // equals RECONNECT_TIME+1, so the indicator is hidden and the message shown once.
            // After that ReConnect keeps running every 3 s with no further messages.
            case NetState.NSNetError:
                {
                    if (m_iReconnectTime > RECONNECT_TIME)
                    {
                        if (m_iReconnectTime == RECONNECT_TIME+1)
                        {
                            NetWaiting.Hide();
                            MessageBox.Show(MessageBox.MB.OK, "请确保网络正常后再登录游戏!");
                        }
                        else if(m_fReconnectSpace>RECONNECT_SPACE)
                        {
                            m_fReconnectSpace = 0;
                            ReConnect();
                        }
                        else
                        {
                            m_fReconnectSpace += Time.deltaTime;
                        }

                        // Incremented on every error frame in this branch, not only on attempts,
                        // so the RECONNECT_TIME+1 test matches a single frame.
                        ++m_iReconnectTime;
                    }
                    else if (m_fReconnectSpace > RECONNECT_SPACE)
                    {
                        ++m_iReconnectTime;
                        m_fReconnectSpace = 0;
                        NetWaiting.Show(0, 0, "奋力连接中.....");
                        ReConnect();
                    }
                    else
                    {
                        m_fReconnectSpace += Time.deltaTime;
                    }
                }
                break;
            case NetState.NSNetClose:
                break;
            // Guarded by PopupWnd.Instance because this branch runs on every frame while the state
            // stays invalid. The text packs NUL-separated parts, and the two buttons call
            // ReConnect and LoginOut on this gameObject by name.
            case NetState.NSNetInvalid:
                {
                    if (!PopupWnd.Instance)
                    {
                        NetWaiting.Hide();
                        MessageBox.Show(MessageBox.MB.CONFIRM, "网络错误\0无法建立网络连接，请检查你的网络后重试\0重试\0退出", gameObject, "ReConnect", null, gameObject, "LoginOut");
                    }
                }
                break;
        }
    }

    private void LoginOut()
    {
        Application.Quit();
    }

    /// <summary>
    /// Called by the NSNetError timer and, by name, from the NSNetInvalid retry button. It re-reads
    /// address and port and sets m_bStartConnect again through ConnectServer.
    /// </summary>
    private void ReConnect()
    {
        ConnectServer(GetPlatformIPAddr(), GetPlatformPort());
    }

    #endregion

    #region 解析平台服消息
    private void AnalysisServerReply()
    {
        object obj = null;
        m_socket.GetNetMes(ref obj);
        // GetNetMes leaves obj null when no message is available, and such frames return here.
        if (obj == null) { return; }
        CMD_Net_Mes mes = (CMD_Net_Mes)obj;

        Debug.Log("plat <<: " + mes.dwMainID + "," + mes.dwSubID);
        // Hides the waiting indicator that Send showed for this main/sub pair before dispatching.
        NetWaiting.Hide(mes.dwMainID, mes.dwSubID);
        switch (mes.dwMainID)
        {
            case (uint)MainSubID.UI_MAIN_ID_LOGONPLAZA:
                {
                    switch (mes.dwSubID)
                    {
                        case (uint)MainSubID.ASS_VALIDATE_MACHINE:
                            ManageValidate(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_LOGON_SUCESS:
                            ManageLoginFinish(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_LOGON_FAILURE:
                            ManageLoginLost(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_REGISTER_SUCESS:
                            ManageRegisterFinish(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_REGISTER_FAILURE:
                            ManageRegisterLost(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_RETURN_BIND:
                            ManageReturnBind(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_VERSION:
                            ManageVersion(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_FAST_LOGON_SERVER:
                            ManageFastLoginServer(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_OUTTIME:
                            ManageOutTime(mes.byteData, mes.dwDataSize);
                            break;
                        case (uint)MainSubID.ASS_MAIN_SERVER_MAINTAIN:
                            ManageServerMaintain(mes.byteData, mes.dwDataSize);
                            break;
                        // These sub IDs are not handled in this class; the whole message is passed
                        // to SdkControl.OnLoginReturn.
                        case 71://sdk 登录
                        case 73:
                        case 76:
                        case 81:
                        case 83:
                        case 91:
                        case 93:
                        case 95:
                        case 97:
                        case 99:
                        case 101:
                        case 103:
                        case 105:
                        case 107:
                        case 109:
                        case 111:
                        case 113:
                        SdkControl.OnLoginReturn(mes);
                        break;
                        // The announcement is stored, not shown; strBroadInfo decodes it on
                        // demand.
                        case (uint)MainSubID.ASS_SERVER_ANNOUNCEMENT://游戏宣传语
                            ManegeGameBroad(mes.byteData, mes.dwDataSize); 
                            break;
                        default:
                            Debug.Log("未处理的消息：MainID =" + mes.dwMainID + "\tSubID =" + mes.dwSubID);
                            break;
                    }
                }
                break;
            case (uint)MainSubID.MDM_KN_DOWN_DETECT:
                {
                    switch (mes.dwSubID)
                    {
                        // This sub ID is routed to ManageDBDeviant, which ends the session with a
                        // database failure message when the payload is empty.
                        case (uint)MainSubID.DTP_KN_TEST_ALIVE:
                            {
                                Debug.Log("处理消息：MainID =" + mes.dwMainID + "\tSubID =" + mes.dwSubID);
                                ManageDBDeviant(mes.byteData, mes.dwDataSize);
                            }
                            break;
                        default:
                            Debug.Log("未处理的消息：MainID =" + mes.dwMainID + "\tSubID =" + mes.dwSubID);
                            break;
                    }
                }
                break;
            case (uint)MainSubID.MDM_GR_LONGIN:
                {
                    switch (mes.dwSubID)
                    {
                        case (uint)MainSubID.SUB_SR_LOGON_REPEAT:
                            {
                                ManageRepeatLogin(mes.byteData, mes.dwDataSize);
                            }
                            break;
                        default:
                            Debug.Log("未处理消息");
                            break;
                    }
                }
                break;
            default:
                Debug.Log("未处理的消息：MainID =" + mes.dwMainID + "\tSubID =" + mes.dwSubID);
                break;
        }
    }

    void ManageRepeatLogin(byte[] date, uint dateLen)
    {
        // Expects an empty payload. Any bytes make it log and ignore the message, leaving the
        // session open; otherwise it returns to the start panel, shows the notice and closes.
        if (dateLen != 0)
        {
            Debug.Log("数据长度错误" + 0 + " " + dateLen);
            return;
        }

        StartLoginPanel.BackHere();

        MessageBox.Show(MessageBox.MB.OK, "账号在其他地方登陆");

        Close();
    }
    /// <summary>
    /// 处理偏差值返回消息
    /// </summary>
    /// <param name="date"></param>
    /// <param name="dateLen"></param>
    void ManageDBDeviant(byte[] date, uint dateLen)
    {
        // Follows the same empty-payload rule as ManageRepeatLogin; a valid message ends the
        // session with a database failure notice.
        if (dateLen != 0)
        {
            Debug.Log("数据长度错误" + 0 + " " + dateLen);
            return;
        }

        StartLoginPanel.BackHere();

        MessageBox.Show(MessageBox.MB.OK, "数据库连接失败!");

        Close();
    }

	void ManageLoginLost(byte[] date, uint dateLen)
    {
        CMD_PS_LoginLost msg = new CMD_PS_LoginLost();
        // The payload must be exactly the marshaled size of CMD_PS_LoginLost; any other length is
        // logged and dropped before conversion.
        if ((long)dateLen != Marshal.SizeOf(msg))
        {
            Debug.Log("登陆失败消息错误  " + dateLen + "  " + Marshal.SizeOf(msg));
            return;
        }

        msg = (CMD_PS_LoginLost)Converter.BytesToStruct(date, msg.GetType());
        Debug.Log("登陆失败,错误代码=" + msg.iLoginLost);

        switch (msg.iLoginLost)
        {
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_EXISTS:
                MessageBox.Show(MessageBox.MB.OK, "账户名已存在");
                break;
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_LENGTH_LIMIT:
                MessageBox.Show(MessageBox.MB.OK, "账户名尺寸错误");
                break;
            // Wrong credentials and an unknown account share one message, which suggests fast
            // login and shows VersionDefine.m_strTEL.
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_OR_PASSWORD:
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_NOT_EXISTENCE:
                {
                    MessageBox.Show(MessageBox.MB.OK, string.Format("账号若无法正常登陆请使用快速登陆，或联系客服{0}", VersionDefine.m_strTEL));
                }
                break;
            case (int)EM_LogonFaild.LOGON_ERROR_DATABASE:
                MessageBox.Show(MessageBox.MB.OK, "数据库错误");
                break;
            default:
                MessageBox.Show(MessageBox.MB.OK, "未知错误");
                break;
        }

        // The account login panel is reopened whatever the failure code, then the connection is
        // closed.
        AccountLoginPanel.Create();

        Close();
    }

    void ManageValidate(byte[] date, uint dateLen)
    {
        // There is no length check here. Bytes2Struct converts whatever arrived, and the result
        // replaces PlayerInfo.m_validate.
        PlayerInfo.m_validate = Converter.Bytes2Struct<CMD_PS_Validate>(date);
        Debug.Log("user id :" + PlayerInfo.m_validate.iUserID + ":" + PlayerInfo.m_validate.cValidate);
        // Only bFreeze == 1 ends the session; any other value keeps the connection open.
        if (PlayerInfo.m_validate.bFreeze == 1)
        {
            MessageBox.Show(MessageBox.MB.OK, "账号已被封！");
            StartLoginPanel.BackHere();
            Close();
        }
    }

    void ManageLoginFinish(byte[] date, uint dataLen)
    {
        // Saved validation data is loaded before the server list is parsed.
        PlayerInfo.LoadSaveValidate();

        // The payload is read as an array of Game_Server. An empty result counts as failure: login
        // info is saved and an error shown, but the connection is not closed.
        Game_Server[] vecServer = Converter.Bytes2Structs<Game_Server>(date);

        if (vecServer.Length == 0)
        {
            PlayerInfo.SaveLoginInfo();
            MessageBox.Show(MessageBox.MB.OK, "加载游戏列表失败");

            return;
        }

        // On success the list is rebuilt from scratch, the server list panel is opened and the
        // connection is closed.
        ServerListPanel.m_gameServerList.Clear();
        PlayerInfo.SaveLoginInfo();
        foreach (Game_Server item in vecServer)
        {
            ServerListPanel.m_gameServerList.Add(item);
        }

        ServerListPanel.Create();

        Close();
    }

    void ManageRegisterFinish(byte[] cData, uint uiDataLen)
    {
        // Success carries no payload, and a nonzero length is logged and ignored. Success does not
        // close the connection; it only destroys the object named RegisterWindow.
        if (uiDataLen != 0)
        {
            Debug.Log("注册成功消息错误  " + uiDataLen);
            return;
        }

        Destroy(GameObject.Find("RegisterWindow"));
    }

    void ManageRegisterLost(byte[] cData, uint uiDataLen)
    {
        // Applies the same size check and codes as ManageLoginLost, with registration-specific
        // messages and no panel reopened before Close.
        CMD_PS_LoginLost msg = new CMD_PS_LoginLost();
        if ((long)uiDataLen != Marshal.SizeOf(msg))
        {
            Debug.Log("注册失败消息错误  " + uiDataLen + "  " + Marshal.SizeOf(msg));
            return;
        }

        msg = (CMD_PS_LoginLost)Converter.BytesToStruct(cData, msg.GetType());
        switch (msg.iLoginLost)
        {
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_EXISTS:
                MessageBox.Show(MessageBox.MB.OK, "账户名已存在");
                break;
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_LENGTH_LIMIT:
                MessageBox.Show(MessageBox.MB.OK, "账户名尺寸错误");
                break;
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_OR_PASSWORD:
                MessageBox.Show(MessageBox.MB.OK, "帐号错误");
                break;
            case (int)EM_LogonFaild.LOGON_ERROR_ACCOUNT_NOT_EXISTENCE:
                MessageBox.Show(MessageBox.MB.OK, "帐号密码错误");
                break;
            case (int)EM_LogonFaild.LOGON_ERROR_DATABASE:
                MessageBox.Show(MessageBox.MB.OK, "数据库错误");
                break;
            default:
                MessageBox.Show(MessageBox.MB.OK, "未知错误");
                break;
        }

        Close();
    }

    void ManageReturnBind(byte[] cData, uint uiDataLen)
    {
        CMD_PS_ReturnBind msg = new CMD_PS_ReturnBind();
        // Requires the exact marshaled size of CMD_PS_ReturnBind.
        if ((long)uiDataLen != Marshal.SizeOf(msg))
        {
            Debug.Log("注册失败消息错误  " + uiDataLen + "  " + Marshal.SizeOf(msg));
            return;
        }

        msg = (CMD_PS_ReturnBind)Converter.BytesToStruct(cData, msg.GetType());
        Debug.Log(msg.cbReturnBind);
        switch (msg.cbReturnBind)
        {
            // BindAccount_Null is the success code here. The current MasterWnd.Wnd must be a
            // BindAccount window, whose binding data is saved, and the fast-login record is marked
            // eBinded.
            case (int)EM_BindAccount.BindAccount_Null:
                (MasterWnd.Wnd as BindAccount).SaveBindPlayerInfo();
                PlayerInfo.SaveFastLoginInfo(E_FastLoginState.eBinded);
                MessageBox.Show(MessageBox.MB.OK, "账号绑定成功！");
                break;
            case (int)EM_BindAccount.BindAccount_No:
                MessageBox.Show(MessageBox.MB.OK, "没有需要绑定账号！");
                break;
            case (int)EM_BindAccount.BindAccount_Repet:
                MessageBox.Show(MessageBox.MB.OK, "账户名已存在");
                break;
            case (int)EM_BindAccount.BindAccount_Faild:
                MessageBox.Show(MessageBox.MB.OK, "账号绑定失败！");
                break;
            default:
                MessageBox.Show(MessageBox.MB.OK, "未知错误");
		        break;
        }
        // Every bind result, success or not, closes the connection.
        Close();
    }

    void ManageVersion(byte[] cData, uint uiDataLen)
    {
    }

    void ManageFastLoginServer(byte[] cData, uint uiDataLen)
    {
    }

    /// <summary>
    /// This handler and ManageServerMaintain ignore the payload, show a toast and close the
    /// connection.
    /// </summary>
    void ManageOutTime(byte[] cData, uint uiDataLen)
    {
        Toast.Show("无服务器列表");
        Close();
    }

    void ManageServerMaintain(byte[] cData, uint uiDataLen)
    {
        Toast.Show("服务器正在维护！");
        Close();
    }

    void ManegeGameBroad(byte[] cData, uint uiDataLen)
    {
        // Only null is rejected; any other payload, even an empty one, replaces the stored bytes.
        if (cData == null)
        {
            Debug.LogError("broad = null");
            return;
        }
        m_broadInfo = cData;
    }

    void OnDestroy()
    {
    }
    #endregion

    #region 获取平台需要信息

    /// <summary>
    /// Returns a fixed 16-byte buffer holding up to 16 UTF-8 bytes of the phone number. A 16-byte
    /// number fills it with no trailing zero, and a missing number leaves it all zero.
    /// </summary>
    public static byte[] GetMobile()
    {
        byte[] retData = new byte[16];
        string tempString = GetPhoneInfo.PublicGetPhoneNumber();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, ((tempdate.Length) < 16 ? tempdate.Length : 16));
        }
        else
        {
            Debug.Log("GetMobile error ");
        }
        return retData;
    }

    /// <summary>
    /// IMSI and IMEI use a 17-byte buffer but copy at most 16 bytes, so the last byte always stays
    /// zero. For example, a 15-digit IMEI fills bytes 0-14 and leaves 15 and 16 zero.
    /// </summary>
    public static byte[] GetImsi()
    {
        byte[] retData = new byte[17];
        string tempString = GetPhoneInfo.GetIMSI();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, (tempdate.Length < 16 ? tempdate.Length : 16));
        }
        else
        {
            Debug.Log("GetImsi error ");
        }
        return retData;
    }
    public static byte[] GetImei()
    {
        byte[] retData = new byte[17];
        string tempString = GetPhoneInfo.GetIMEI();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, (tempdate.Length < 16 ? tempdate.Length : 16));
        }
        else
        {
            Debug.Log("GetImei error ");
        }
        return retData;
    }

    /// <summary>
    /// Machine ID, name, resolution, OS and MAC all follow one pattern: a 33-byte buffer holding at
    /// most 32 UTF-8 bytes, so byte 32 is always zero. A null or empty source logs an error and
    /// leaves all zeros. For example, a 40-byte OS string keeps only its first 32 bytes.
    /// </summary>
    public static byte[] GetMachineID()
    {
        byte[] retData = new byte[33];
        string tempString = PlayerInfo.GetMachineAccount();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, ((tempdate.Length) < 32 ? tempdate.Length : 32));
        }
        else
        {
            Debug.Log("GetMachineID error ");
        }

        Debug.Log("Machine ID :" + tempString);
        return retData;
    }

    public static byte[] GetMachineName()
    {
        byte[] retData = new byte[33];
        string tempString = GetPhoneInfo.GetDeviceModel();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, ((tempdate.Length) < 32 ? tempdate.Length : 32));
        }
        else
        {
            Debug.Log("GetMachineName error ");
        }
        return retData;
    }
    public static byte[] GetResolutionRatio()
    {
        byte[] retData = new byte[33];
        string tempString = GetPhoneInfo.GetScreenResolution();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, ((tempdate.Length) < 32 ? tempdate.Length : 32));
        }
        else
        {
            Debug.Log("GetResolutionRatio error ");
        }
        return retData;
    }
    public static byte[] GetOS()
    {
        byte[] retData = new byte[33];
        string tempString = GetPhoneInfo.GetSystemVersion();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, ((tempdate.Length) < 32 ? tempdate.Length : 32));
        }
        else
        {
            Debug.Log("GetOS error ");
        }
        return retData;
    }
    public static byte[] GetMac()
    {
        byte[] retData = new byte[33];
        string tempString = GetPhoneInfo.PublicGetMacAddress();
        if (tempString != null && tempString != string.Empty)
        {
            byte[] tempdate = System.Text.Encoding.UTF8.GetBytes(tempString);
            System.Array.Copy(tempdate, retData, ((tempdate.Length) < 32 ? tempdate.Length : 32));
        }
        else
        {
            Debug.Log("GetMac error ");
        }
        return retData;
    }
    /// <summary>
    /// 设置登录信息
    /// </summary>
    /// <param name="info"></param>
    public static void SetLoginInfo(ref LoginInfo info)
    {
        // Overwrites the listed device fields of info in place through ref, so callers pass the
        // loginInfo field of their request struct directly. iRpt is always set to 0.
        info.cMobile = GetMobile();
        info.iRpt = 0;
        info.cImsi = GetImsi();
        info.cImei = GetImei();
        info.cMachineID = GetMachineID();
        info.iFormChanneID = GetPhoneInfo.GetVandorID();
        info.iSubChanneID = SdkControl.GetSubChannel();
        info.cMachineName = GetMachineName();
        info.cResolutionRatio = GetResolutionRatio();
        info.cOS = GetOS();
        info.iMemery = GetPhoneInfo.GetRamSize();
        info.cMac = GetMac();
        info.iNetType = GetPhoneInfo.GetNetworkType();
    }

    public static string strBroadInfo
    {
        get
        {
            // Returns empty until an announcement arrives, then decodes the stored bytes as UTF-8
            // on every read. Zero bytes in the payload become '\0' characters in the string.
            if (m_broadInfo == null)
            {
                return string.Empty;
            }
            return Encoding.UTF8.GetString(m_broadInfo);
        }
    }
    #endregion

    /// <summary>
    /// Generic sender for any marshalable struct: serializes with Struct2Bytes and sends
    /// Marshal.SizeOf(st) as the length, passing through the same connection check as Send.
    /// </summary>
    public static void SendRequst<T>(uint main, uint sub, T st) where T : struct
    {
        Send(main, sub, Converter.Struct2Bytes(st), (uint)Marshal.SizeOf(st));
    }
}


/// <summary>
/// Sequential layout with 4-byte packing and ByValArray sizes gives this saved-account record a
/// fixed marshaled layout; the constructor allocates both arrays at exactly those sizes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4), Serializable]
public struct SaveAccountPassword
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CMD_PS_Login.MaxNameLen)]
    public byte[] cUserAccount;        //登录帐号
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CMD_PS_Login.MaxPsswordLen)]
    public byte[] cUserPassWord;       //登录密码
    public int bSavePassWord;          //是否保存密码，1：保存，0：不保存
    public int iIndex;                  //账号索引

    public SaveAccountPassword(byte[] bName, byte[] bPassword, int iSavePassWord, int iIndex)
    {
        cUserAccount = new byte[CMD_PS_Login.MaxNameLen];
        cUserPassWord = new byte[CMD_PS_Login.MaxPsswordLen];
        // Copies at most the field size and leaves the rest zero; a null bName or bPassword
        // throws.
        System.Array.Copy(bName, cUserAccount, ((bName.Length) > CMD_PS_Login.MaxNameLen ? CMD_PS_Login.MaxNameLen : bName.Length));
        System.Array.Copy(bPassword, cUserPassWord, ((bPassword.Length) > CMD_PS_Login.MaxPsswordLen ? CMD_PS_Login.MaxPsswordLen : bPassword.Length));
        bSavePassWord = iSavePassWord;
        this.iIndex = iIndex;
    }
}
