/*
 * Logs a message prefixed with the caller's source file and line. The message always goes to the
 * Unity console, and it is appended to Trace.log under persistentDataPath only when that file
 * already exists.
 */
using System.Text;
using System.IO;
using System.Diagnostics;
using UnityEngine;

// write log
public class Trace{
    private static int GetLineNum()
    {
        // Skips two frames, this helper and Log, so frame 0 is Log's caller. File and line need
        // debug symbols.
        StackTrace st = new StackTrace(2, true);
        return st.GetFrame(0).GetFileLineNumber();
    }
    private static string GetFileName()
    {
        StackTrace st = new StackTrace(2, true);
        return st.GetFrame(0).GetFileName();
    }
    public static void Log(object obj)
    {
        string sourceFile = GetFileName();
        int lineNumber = GetLineNum();
        string saveFile = string.Empty;
        string content = string.Empty;
        saveFile = Application.persistentDataPath + "/Trace.log";
        content = "[" + sourceFile + ":" + lineNumber + "] " + obj;
        if (File.Exists(saveFile))
        {
            File.AppendAllText(saveFile, content + "\r\n", Encoding.UTF8);
        }
        UnityEngine.Debug.Log(content);
    }
}
