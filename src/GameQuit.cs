using UnityEngine;

public class GameQuit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is also the Android back key; the overlay is cleared before the SDK takes over
        // exiting.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            NetWaiting.Hide();
            SdkControl.AppExit();
        }
    }

    // 退出游戏
    private void QuitGame()
    {
        Application.Quit();
    }
}
