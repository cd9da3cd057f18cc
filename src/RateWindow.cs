/*
 * Rating prompt window. Closing it, directly or after Rate opens the platform's store page, also
 * resets the game through GameManager.
 */
using UnityEngine;

public class RateWindow : MonoBehaviour
{
    [SerializeField]
    GameManager gameManager;

    public void OpenMenu()
    {
        gameObject.SetActive(true);
    }
    public void CloseMenu()
    {
        gameObject.SetActive(false);
        // Every close resets the game, including the close at the end of Rate.
        gameManager.ResetGame();
    }

    /// <summary>
    /// 如果是IOS，跳到appstore
    /// 如果是安卓，跳到Google play
    /// </summary>
    public void Rate()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
        }
        else
        {
            Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
        }
        CloseMenu();
    }


    /// <summary>
    /// 返回是否显示评价，如果返回true，显示
    /// 内部逻辑：读取保存评价值，先减1，如果减完≤0，重置为10，返回true
    /// 如果＞ 0 ，保存评价值，返回false
    /// </summary>
    /// <returns></returns>
    public bool IsShow()
    {
        // A missing key reads as 0, so the first call returns true and stores 10. After that,
        // calls return false nine times and true on the tenth.
        int num = PlayerPrefs.GetInt("Rate", 0);
        num--;
        if (num <= 0)
        {
            num = 10;
            PlayerPrefs.SetInt("Rate", num);
            PlayerPrefs.Save();
            return true;
        }
        else
        {
            PlayerPrefs.SetInt("Rate", num);
            PlayerPrefs.Save();
            return false;
        }
    }
}
