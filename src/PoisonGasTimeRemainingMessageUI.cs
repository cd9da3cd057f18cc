/*
 * Shows a countdown label with a seconds suffix in Chinese or English. It ticks down by frame time
 * and hides itself at zero.
 */
using UnityEngine;

public class PoisonGasTimeRemainingMessageUI : MonoBehaviour {

    [SerializeField]
    UILabel time_UILabel;
    [SerializeField]
    bool isCN ;
    float nowTime;
    public void Initialized(float _InitTime)
    {
        // Ignored while the label is already visible, so repeated calls do not restart the
        // countdown.
        if (!gameObject.activeSelf)
        {
            nowTime = _InitTime;
            if(isCN)
            {
                time_UILabel.text = GameCommonlyMethod.Format_Time_ss_ms((float)nowTime) + "秒";
            }
            else
            {
                time_UILabel.text = GameCommonlyMethod.Format_Time_ss_ms((float)nowTime) + "s";
            }
            gameObject.SetActive(true);
        }
    }

    void Update()
    {
        nowTime -= Time.deltaTime;
        nowTime = nowTime < 0 ? 0 : nowTime;
        if (isCN)
        {
            time_UILabel.text = GameCommonlyMethod.Format_Time_ss_ms((float)nowTime) + "秒";
        }
        else
        {
            time_UILabel.text = GameCommonlyMethod.Format_Time_ss_ms((float)nowTime) + "s";
        }

        // The clamp above makes an exact zero reachable.
        if(nowTime == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
