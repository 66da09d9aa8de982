/*
 * Keeps login state in static fields and persists it to local files. Saved accounts go to a binary
 * file of up to four SaveAccountPassword entries, most recent first. An older DES-encrypted text
 * file stores one device-bound account. A separate encrypted file holds the fast-login state, and
 * another holds the fast-login server. Each platform user also gets a four-slot list of recently
 * used servers, ordered by a growing iIndex counter. LoadAllInfo restores the first three at
 * startup. UpdateSaveValidate and LoadSaveValidate need m_validate.iUserID to be set first,
 * because it names their file. CheckAccountPassword validates registration input against the same
 * length limits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class PlayerInfo
{
    /// <summary>
    /// Used as the DES key for every encrypted file written and read here.
    /// </summary>
    public const string DEFALT_PASSWORD = "12345678";
    /// <summary>
    /// Text file holding "deviceId|account|md5", encrypted; read by LoadPlayerInfo.
    /// </summary>
    public const string PLAYER_INFO_FILE = "PlayerInfo";
    public const string FAST_LOGIN_INFO_FILE = "FastLoginInfo";
    public const string SAVED_VALIDATE_INFO_FILE = "SavedValidate";
    public const string FAST_LOGIN_SERVER = "FastLoginServer";
    /// <summary>
    /// Binary file holding the SaveAccountPassword array written by SavePlayerInfo1.
    /// </summary>
    public const string PLAYER_INFO_FILE_NEW = "PlayerInfoNew";

    /******************** 账号、密码相关 ***************/
    private const int ACCOUNT_LONG_MIN = 6;
    /// <summary>
    /// Account and password lengths are valid from 6 to 12 characters inclusive.
    /// </summary>
    private const int ACCOUNT_LONG_MAX = 12;

    private const int PASSWORD_LONG_MIN = 6;
    private const int PASSWORD_LONG_MAX = 12;

    /// <summary>
    /// Upper bound on entries kept in m_saveAccountInfo; SavePlayerInfo1 evicts the oldest entry
    /// beyond it.
    /// </summary>
    private const int MAX_ACCOUNT_NUM = 4;
    private const int MAX_SAVE_SERVER_NUM = 4;

  
    /// <summary>
    /// Its iUserID is appended to the saved-server file name, so it must be filled before servers
    /// are loaded or updated.
    /// </summary>
    public static CMD_PS_Validate m_validate;                                           // 平台登录验证
    public static byte[] m_cGameValidate;                                               // 游戏登录验证码
    public static uint m_dwGameID = 101;                                                // 游戏ID

    public static string m_strAccount = string.Empty;                             // 账号
    public static string m_strPasswordMD5 = string.Empty;                         // 密码MD5
    public static SaveValidate m_fastLoginServer = new SaveValidate();

    public static E_LoginType m_loginType = E_LoginType.NomalLogin;              // 登录方式
    public static bool m_bRemenberPassword = true;                              // 记住密码
    /// <summary>
    /// Cached copy of the fast-login state; SaveFastLoginInfo writes the file only when the
    /// requested state differs from it.
    /// </summary>
    static E_FastLoginState m_eFastLoginState = E_FastLoginState.eNever;
    public static bool m_bChangeAccount;
    public static bool m_bChangeServer;

    /// <summary>
    /// 输入的账号和密码错误的提示Map
    /// </summary>
    public static Dictionary<E_AccountPasswordError, string> m_AccountPasswordTip = new Dictionary<E_AccountPasswordError, string>()
    {
        {E_AccountPasswordError.eNoError, string.Empty},
        {E_AccountPasswordError.eAccountToShort, "账号长度不能小于6个字符"},
        {E_AccountPasswordError.eAccountToLong, "账号长度不能大于12个字符"},
        {E_AccountPasswordError.eAccountFail,    "账号只能包含数字、字母和下划线"},
        {E_AccountPasswordError.ePasswordToShort,"密码长度不能小于6个字符"},
        {E_AccountPasswordError.ePasswordToLong, "密码长度不能大于{0}个字符"},
        {E_AccountPasswordError.ePasswordFail,   "密码不能含有中文"},
        {E_AccountPasswordError.ePasswordDiffrent,"两次输入的密码不一致"},
    };


    //保存账号密码
    static public List<SaveAccountPassword> m_saveAccountInfo = new List<SaveAccountPassword>();

    //保存登录过的服务器
    public static SaveValidate[] m_savedValidate;

    // 保存用户账号密码
    public static bool SavePlayerInfo(string name, string password, bool bIsMD5)
    {
        // Writes "deviceId|name|md5" encrypted with DES. A plain password is hashed first, so both
        // paths store an MD5. For example, device D, name alice and hash H give "D|alice|H".
        // AnalyzingInfo reverses this. The method returns true whatever happens.
        string strInfo;
        string strCheck = string.Empty;
        strCheck = SystemInfo.deviceUniqueIdentifier;

        if (bIsMD5)
        {
            strInfo = strCheck + "|" + name + "|" + password;
        }
        else
        {
            string md5 = ToolEncode.GetMd5(password);
            strInfo = strCheck + "|" + name + "|" + md5;
        }

        string senddate = ToolEncode.EncryptDES(strInfo, DEFALT_PASSWORD);

        ToolFile.WriteFile(string.Empty, PLAYER_INFO_FILE, senddate);

        return true;
    }

    //保存账号和密码到同一个文件
    public static void SavePlayerInfo1(string name, string password, bool bIsMD5, bool bRemember)
    {
        // A single pass over the list finds three things: the largest iIndex, the first entry with
        // the same account bytes, and the entry with the smallest iIndex. The new entry gets
        // max+1, so a higher iIndex always means a more recent save.
        byte[] cName = System.Text.Encoding.UTF8.GetBytes(name);
        string md5 = password;
        if (!bIsMD5)
        {
            md5 = ToolEncode.GetMd5(password);
        }
        byte[] cPassword = System.Text.Encoding.UTF8.GetBytes(md5);

        int iMaxIndex = 0;
        int iMinIndex = 0;
        int index = -1;
        int minIndex = -1;
        for(int i = 0; i < m_saveAccountInfo.Count; i++)
        {
            if(m_saveAccountInfo[i].iIndex > iMaxIndex)
                iMaxIndex = m_saveAccountInfo[i].iIndex;

            // Only the first match is recorded.
            if(index == -1)
            {
                //如果已存储改账号则删除
                if(Converter.BytesCompare_Base64(cName, m_saveAccountInfo[i].cUserAccount))
                    index = i;
            }

            // The first element always becomes the minimum candidate; after that, only a strictly
            // smaller iIndex replaces it, so ties keep the earlier entry.
            if (minIndex != -1)
            {
                //最小值
                if (iMinIndex <= m_saveAccountInfo[i].iIndex)
                    continue;
            }
            //存储最小值
            minIndex = i;
            iMinIndex = m_saveAccountInfo[i].iIndex;
           

        }
        int iSave = 0;
        if (bRemember)
        {
            iSave = 1;
        }

        // With an empty list the first saved account gets iIndex 1.
        iMaxIndex++;

        if (index == -1)
        {
            // When the list is full, the entry with the smallest iIndex is evicted. Example:
            // indexes {3,1,2,4} and a new account remove the entry with 1 and insert the new one
            // at the front with 5.
            if (m_saveAccountInfo.Count >= MAX_ACCOUNT_NUM)
            {
                // 添加到第一位，当发现此账号后将删除
                SaveAccountPassword save = new SaveAccountPassword(cName, cPassword, iSave, iMaxIndex);

                //删除最早的账号
                m_saveAccountInfo.RemoveAt(minIndex);

                //插入到第一位
                m_saveAccountInfo.Insert(0, save);
            }
            else
            {
                SaveAccountPassword save = new SaveAccountPassword(cName, cPassword, iSave,iMaxIndex);
                // 插入到第一位
                m_saveAccountInfo.Insert(0, save);
            }
        }
        else
        {
            // An existing account is removed and reinserted at the front with a fresh iIndex, so
            // the list never holds the same account twice.
            SaveAccountPassword save = new SaveAccountPassword(cName, cPassword, iSave, iMaxIndex);

            (m_saveAccountInfo as System.Collections.IList).RemoveAt(index);

            // 添加到最开始
            m_saveAccountInfo.Insert(0, save);
        }

        // 保存第一位
        SaveAccountPassword[] array = m_saveAccountInfo.ToArray();
        // The file is written as consecutive structs, so its length is a multiple of the struct
        // size; LoadPlayerInfo1 checks exactly that.
        byte[] byteSP = Converter.Structs2Bytes<SaveAccountPassword>(array);
        ToolFile.SaveByte(string.Empty, PLAYER_INFO_FILE_NEW, byteSP);
    }
    //加载账号和密码
    public static void LoadPlayerInfo1()
    {
        // The list is cleared first so reloading never duplicates entries. A file whose length is
        // not a multiple of the struct size is deleted and the list stays empty.
        byte[] byteSP = ToolFile.ReadByte(string.Empty, PLAYER_INFO_FILE_NEW);
        m_saveAccountInfo.Clear();
        if (byteSP != null)
        {
            if (byteSP.Length % Marshal.SizeOf(typeof(SaveAccountPassword)) != 0)
            {
                ToolFile.DeleteFile(string.Empty, PLAYER_INFO_FILE_NEW);
            }
            else
            {
                SaveAccountPassword[] save = Converter.Bytes2Structs<SaveAccountPassword>(byteSP,0);

                foreach(SaveAccountPassword info in save)
                {
                    m_saveAccountInfo.Add(info);
                }
            }
        }

        if (m_saveAccountInfo.Count == 0)
        {
            m_strAccount = string.Empty;
            m_strPasswordMD5 = string.Empty;
            return;
        }

        // The front entry is the last one saved, since SavePlayerInfo1 always inserts at index 0.
        SaveAccountPassword account = m_saveAccountInfo[0];

        m_strAccount = Converter.RealTrim(account.cUserAccount);
        m_strPasswordMD5 = Converter.RealTrim(account.cUserPassWord);

        // Zero means the password is not remembered; any other value means it is. With an empty
        // list this flag keeps its previous value.
        if (account.bSavePassWord == 0)
        {
            m_bRemenberPassword = false;
        }
        else
        {
            m_bRemenberPassword = true;
        }
    }

    // 加载用户账号密码
    public static void LoadPlayerInfo()
    {
        // A missing or empty file leaves m_strAccount and m_strPasswordMD5 unchanged.
        string strInfo = ToolFile.ReadFileData(string.Empty, PLAYER_INFO_FILE);
        if (strInfo == null || strInfo == string.Empty)
        {
            return;
        }

        AnalyzingInfo(ref strInfo, ref m_strAccount, ref m_strPasswordMD5);
    }

    public static bool HasSavedAccount()
    {
        if(m_strAccount == null || m_strAccount == string.Empty)
        {
            return false;
        }
        return true;
    }

    public static bool HasSavedPsw()
    {
        if(m_bRemenberPassword)
        {
            return true;
        }
        return false;
    }

    // 解析账户信息
    public static void AnalyzingInfo(ref string strInfo, ref string strName, ref string strPasswordMD5)
    {
        int iPos;
        string strUserID;
        string htmlData;

        string strCheck = string.Empty;
        // The text is split at the first '|'. The prefix must equal this device's id; otherwise
        // both outputs are cleared, so a file copied from another device yields nothing.
        htmlData = ToolEncode.DecryptDES(strInfo, DEFALT_PASSWORD);
        iPos = htmlData.IndexOf("|");
        strUserID = htmlData.Substring(0, iPos);
        strCheck = SystemInfo.deviceUniqueIdentifier;

        if (strUserID != strCheck)
        {
            strName = string.Empty;
            strPasswordMD5 = string.Empty;
            return;
        }

        string strTemp = htmlData.Substring(iPos + 1);
        // The rest splits at its next '|'. If there is no second '|', or the name before it is
        // empty, both outputs are cleared. The password part is everything after that separator.
        // Example: "D|alice|H" gives name alice and hash H.
        iPos = strTemp.IndexOf('|');

        if (iPos <= 0)
        {
            strName = string.Empty;
            strPasswordMD5 = string.Empty;
            return;
        }
        strName = strTemp.Substring(0, iPos);
        strPasswordMD5 = strTemp.Substring(iPos + 1);
    }

    //获取机器码账号
    public static string GetMachineAccount()
    {
        // The two device ids are joined, and an empty result becomes "error". The result is then
        // forced into exactly 32 UTF-8 bytes. Longer ids are cut, and shorter ones decode with
        // trailing NUL characters, so the same device always yields the same string.
        string strTemp = GetPhoneInfo.GetUniqueID() + GetPhoneInfo.GetAndroidDeviceId();
        if (strTemp == null || strTemp == string.Empty)
        {
            strTemp = "error";
        }

        // 持久化
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strTemp);
        byte[] bytes1 = new byte[32];

        Array.Copy(bytes, bytes1, bytes.Length < 32 ? bytes.Length : 32);
        strTemp = System.Text.Encoding.UTF8.GetString(bytes1);

        return strTemp;
    }

    public static bool CreateFastLoginInfo(ref string strAccount, ref string strPasswordMD5)
    {
        strAccount = GetMachineAccount();
        // The password is the MD5 of the account itself, so a device can recreate its fast-login
        // credentials at any time. The method always returns true.
        strPasswordMD5 = ToolEncode.GetMd5(strAccount);

        return true;
    }

    public static void SaveFastLoginInfo(E_FastLoginState eState = E_FastLoginState.eNever)
    {
        // Nothing is written when the device id has one character or fewer. Nothing is written
        // either when the state has not changed. Because the cache starts at eNever, saving eNever
        // before any other state writes nothing.
        if (SystemInfo.deviceUniqueIdentifier.Length <= 1)
        {
            return;
        }
        if (m_eFastLoginState == eState)
        {
            return;
        }
        m_eFastLoginState = eState;
        string strTemp = SystemInfo.deviceUniqueIdentifier;
        // The state number is prefixed to the device id before encryption; for example, state 1
        // and id "ABC" give "1ABC".
        strTemp = strTemp.Insert(0, ((int)eState).ToString());

        strTemp = ToolEncode.EncryptDES(strTemp, DEFALT_PASSWORD);

        ToolFile.WriteFile(string.Empty, FAST_LOGIN_INFO_FILE, strTemp);
    }

    public static void LoadFirstFastLogin()
    {
        // 如果文件异常
        string strTemp = ToolFile.ReadFileData(string.Empty, FAST_LOGIN_INFO_FILE);
        strTemp = ToolEncode.DecryptDES(strTemp, DEFALT_PASSWORD);
        // An empty decrypted text means no saved state.
        if (strTemp == string.Empty )
        {
            m_eFastLoginState = E_FastLoginState.eNever;
        }
        else
        {
            // The first character is read as the state digit and the rest must match the current
            // device id. A mismatch, or a digit other than eFastLogin or eBinded, resets the state
            // to eNever.
            string strPhoneID = strTemp.Substring(1, strTemp.Length - 1);
            if (strPhoneID == SystemInfo.deviceUniqueIdentifier)
            {
                string strNum = strTemp.Substring(0, 1);
				Debug.Log("fast login = " + strNum);
                if (strNum == ((int)E_FastLoginState.eFastLogin).ToString())
                {
                    m_eFastLoginState = E_FastLoginState.eFastLogin;
                }
                else if (strNum == ((int)E_FastLoginState.eBinded).ToString())
                {
                    m_eFastLoginState = E_FastLoginState.eBinded;
                }
                else
                {
                    m_eFastLoginState = E_FastLoginState.eNever;
                }
            }
            else
            {
                m_eFastLoginState = E_FastLoginState.eNever;
            }
        }
    }

    public static E_FastLoginState GetFastLoginState()
    {
        return m_eFastLoginState;
    }

    public static void SaveLoginInfo()
    {
        // A fast login records only the fast-login state. Normal and register logins store the
        // account with its already hashed password, so bIsMD5 is true. Other login types save
        // nothing.
        switch (m_loginType)
        {
            case E_LoginType.FastLogin:
                {
                    SaveFastLoginInfo(E_FastLoginState.eFastLogin);
                    break;
                }
            case E_LoginType.NomalLogin:
            case E_LoginType.RegisterLogin:
                {
                    SavePlayerInfo1(m_strAccount, m_strPasswordMD5, true, m_bRemenberPassword);
                    break;
                }
            default:
                break;
        }
    }

    public static void UpdateSaveValidate(string strIP, int iPort, int iSid)
    {
        // The address is fitted into 64 bytes, so it has the same length as the stored cAddr
        // fields it is compared with.
        byte[] bytes = new byte[64];
        byte[] bytes1 = System.Text.Encoding.UTF8.GetBytes(strIP);
        System.Array.Copy(bytes1, bytes, bytes1.Length > bytes.Length ? bytes.Length : bytes1.Length);

        UpdateSaveValidate(bytes, iPort, iSid);
    }

    public static void UpdateSaveValidate(byte[] bIP, int iPort, int iSid)
    {
        int index = -1;
        // Created lazily as four empty slots with iIndex 0, the same layout LoadSaveValidate uses
        // when no file exists.
        if (m_savedValidate == null)
        {
            m_savedValidate = new SaveValidate[4];
            for (int i = 0; i < 4; i++)
            {
                m_savedValidate[i].cAddr = new byte[64];
            }
        }
        for (int i = 0; i < m_savedValidate.Length; i++)
        {
            // A slot matches only when port, server id and address all agree.
            if (m_savedValidate[i].wPort == iPort && iSid == m_savedValidate[i].iSid && Converter.BytesCompare_Base64(bIP, m_savedValidate[i].cAddr))
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            // With no match, the slot with the smallest iIndex is reused, the first one on ties.
            // Empty slots have iIndex 0, so they fill in array order before any used slot is
            // replaced.
            int iMin = 0;
            for (int i = 0; i < m_savedValidate.Length; i++)
            {
                if (i == 0)
                {
                    iMin = m_savedValidate[i].iIndex;
                    index = i;
                }
                else
                {
                    if (m_savedValidate[i].iIndex < iMin)
                    {
                        iMin = m_savedValidate[i].iIndex;
                        index = i;
                    }
                }
            }
        }

        // The chosen slot gets the current maximum plus one. Example: indexes {0,0,3,5} and a new
        // server pick slot 0, which becomes 6.
        int iMaxIndex = 0;
        for (int i = 0; i < m_savedValidate.Length; i++)
        {
            if (m_savedValidate[i].iIndex > iMaxIndex)
            {
                iMaxIndex = m_savedValidate[i].iIndex;
            }
        }

        Array.Copy(bIP, m_savedValidate[index].cAddr, bIP.Length < m_savedValidate[index].cAddr.Length ? bIP.Length : m_savedValidate[index].cAddr.Length);
        m_savedValidate[index].wPort = (ushort)iPort;
        m_savedValidate[index].iIndex = iMaxIndex + 1;
        m_savedValidate[index].iSid = iSid;
        byte[] bytes = Converter.Structs2Bytes<SaveValidate>(m_savedValidate);

        // The file name carries the user id, so each platform user keeps a separate server list.
        ToolFile.SaveByte(string.Empty, SAVED_VALIDATE_INFO_FILE + m_validate.iUserID.ToString(), bytes);
    }

    public static void LoadSaveValidate()
    {
        // A missing file gives four empty slots. Any length other than exactly four structs is
        // logged, reset to empty slots and the file is deleted.
        byte[] bytes = ToolFile.ReadByte(string.Empty, SAVED_VALIDATE_INFO_FILE + m_validate.iUserID.ToString());
        if (bytes == null)
        {
            m_savedValidate = new SaveValidate[4];
            for (int i = 0; i < 4; i++)
            {
                m_savedValidate[i].cAddr = new byte[64];
            }
            return;
        }

        if (bytes.Length == Marshal.SizeOf(typeof(SaveValidate)) * 4)
        {
            m_savedValidate = Converter.Bytes2Structs<SaveValidate>(bytes, 0);
        }
        else
        {
            Debug.LogError("error lenght = " + bytes.Length);
            m_savedValidate = new SaveValidate[4];
            for (int i = 0; i < 4; i++)
            {
                m_savedValidate[i].cAddr = new byte[64];
            }
            ToolFile.DeleteFile(string.Empty, SAVED_VALIDATE_INFO_FILE + m_validate.iUserID.ToString());
        }
    }

    public static void SaveFastLoginServer(string strIP, int iPort)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strIP);
        if (bytes == m_fastLoginServer.cAddr && iPort == m_fastLoginServer.wPort)
        {
            return;
        }

        // The address is stored in a fresh 64-byte buffer, truncated or zero-padded, and written
        // as a single struct with iIndex 0.
        m_fastLoginServer.cAddr = new byte[64];
        Array.Copy(bytes, m_fastLoginServer.cAddr, bytes.Length < m_fastLoginServer.cAddr.Length ? bytes.Length : m_fastLoginServer.cAddr.Length);
        m_fastLoginServer.wPort = (ushort)iPort;
        m_fastLoginServer.iIndex = 0;
        byte[] newData = Converter.Struct2Bytes<SaveValidate>(m_fastLoginServer);

        ToolFile.SaveByte(string.Empty, FAST_LOGIN_SERVER, newData);

        Debug.Log("SaveFastLoginServer:" + strIP + ":" + m_fastLoginServer.wPort);
    }

    public static void LoaFastLoginServer()
    {
        // A missing file or a size different from one struct leaves m_fastLoginServer as it was.
        byte[] bytes = ToolFile.ReadByte(string.Empty, FAST_LOGIN_SERVER);
        if (bytes == null)
        {
            return;
        }

        if (Marshal.SizeOf(typeof(SaveValidate)) != bytes.Length)
        {
            return;
        }

        m_fastLoginServer = Converter.Bytes2Struct<SaveValidate>(bytes);
    }

    public static void LoadAllInfo()
    {
        // The saved server list is not loaded here; LoadSaveValidate is called separately once
        // m_validate.iUserID is known.
        LoadPlayerInfo1();
        LoadFirstFastLogin();
        LoaFastLoginServer();
    }

    /// <summary>
    /// 检查账号、密码是否合法
    /// </summary>
    /// <param name="strAccount"></param>
    /// <param name="strPassword"></param>
    /// <returns></returns>
    public static E_AccountPasswordError CheckAccountPassword(string strAccount, string strPassword, string strRePassword = null)
    {
        // Account, password and confirmation are each checked, and a later failure overwrites an
        // earlier one. The result is the last failing check. Example: account "ab" and password
        // "abc" return ePasswordToShort, not eAccountToShort. A null strRePassword skips the
        // confirmation check.
        E_AccountPasswordError eError = E_AccountPasswordError.eNoError;

        if (strAccount.Length < ACCOUNT_LONG_MIN)
        {
            eError = E_AccountPasswordError.eAccountToShort;
        }
        else if (strAccount.Length > ACCOUNT_LONG_MAX)
        {
            eError = E_AccountPasswordError.eAccountToLong;
        }
        else if (!ToolString.IsValid(ref strAccount))
        {
            eError = E_AccountPasswordError.eAccountFail;
        }
        else
        {

        }

        if (strPassword.Length < PASSWORD_LONG_MIN)
        {
            eError = E_AccountPasswordError.ePasswordToShort;
        }
        else if (strPassword.Length > PASSWORD_LONG_MAX)
        {
            eError = E_AccountPasswordError.ePasswordToLong;
        }
        else if (ToolString.IsHaveChinese(ref strPassword))
        {
            eError = E_AccountPasswordError.ePasswordFail;
        }
        else
        {

        }

        if (strRePassword != null && strRePassword != strPassword)
        {
            eError = E_AccountPasswordError.ePasswordDiffrent;
        }
        else
        {

        }

        return eError;
    }
}
