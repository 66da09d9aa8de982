/*
 * Sends one client-failure report to a server over a CCSocket. Report stores the error text and
 * starts a connection. Update polls the socket state every frame, and on the first connected frame
 * StartExceptionReport packs the error and phone OS info into a CMD_PS_ClientFail, sends it, and
 * quits if bAutoQuit is set.
 */
using UnityEngine;
using System;

public class UpdateReport : MonoBehaviour {
    private CCSocket socket = new CCSocket ();
    /// <summary>
    /// Ensures one send per connection. Report clears it, and so does a closed or invalid socket.
    /// </summary>
    private bool isConnected = false;
    private string error;

    [HideInInspector]
    public bool bAutoQuit = false;

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
        switch (socket.GetNS ()) {
            case NetState.NSConnecting:
                break;
            
            case NetState.NSConnected:
                if (!isConnected) {
                    isConnected = true;
                    this.StartExceptionReport ();
                }
                break;
            
            case NetState.NSNetError:
                socket.Close ();
                break;
            
            case NetState.NSNetClose:
            case NetState.NSNetInvalid:
                {
                    if (isConnected) {
                        isConnected = false;
                    }
                }
                break;
        }
    }

    void OnDestroy(){
        socket.Close ();
    }

    private void StartExceptionReport () {
        CMD_PS_ClientFail cl_Fail = new CMD_PS_ClientFail (true);
        cl_Fail.iChannelID = (int)VersionDefine.m_vandorID;
        cl_Fail.iVersionID = 10200;
        var bError = System.Text.Encoding.UTF8.GetBytes (error);
        // The UTF-8 bytes are cut to the buffer length, so longer text is truncated, possibly
        // mid-character.
        System.Array.Copy (bError, cl_Fail.cOperation, Mathf.Min(cl_Fail.cOperation.Length, bError.Length));
        var bInfo = System.Text.Encoding.UTF8.GetBytes (GetPhoneInfo.GetPhoneOSInfo ());
        System.Array.Copy (bInfo, cl_Fail.cInfo, Mathf.Min (cl_Fail.cInfo.Length, bInfo.Length));

        var buf = Converter.Struct2Bytes<CMD_PS_ClientFail> (cl_Fail);
        this.socket.Send (20001, 151, buf, (uint)buf.Length);
        
        Debug.Log("StartExceptionReport");

        // Quits right after Send returns.
        if (this.bAutoQuit == true) {
            Application.Quit();
        }
    }

    public void Report(string host, string strError) {
        // Expects "name:port". Without a colon or a non-empty port, nothing happens. A non-numeric
        // port makes int.Parse throw.
        var arr = host.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
        if (arr != null && arr.Length > 1) {
            var hostName = arr[0];
            int hostPort = int.Parse(arr[1]);
            this.Report(hostName, hostPort, strError);
        }
    }

    public void Report(string hostName, int hostPort, string strError) {
        // Closes any earlier connection so the new error is sent on a fresh connect.
        this.socket.Close ();
        this.isConnected = false;
        this.error = strError;

    	Debug.Log (string.Format ("Connect [{0}:{1}] for Report: {2}", hostName, hostPort, strError));
        if (GetPhoneInfo.IsConnected ()) {
            try {
                // Parse throws for anything that is not an IP literal, so host names fall through
                // to ConnectHost.
                System.Net.IPAddress.Parse (hostName);
                this.socket.ConnectIP (hostName, hostPort);
            } catch {
                this.socket.ConnectHost (hostName, hostPort);
            }
        }else {
            Debug.Log ("The network is unavailable!");
        }
    }
}
