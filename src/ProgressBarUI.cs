/*
 * Scales a bar along x, either to a fixed fraction or filling from 0 to 1 over a given time, then
 * closing itself.
 */
using UnityEngine;

public class ProgressBarUI : MonoBehaviour
{
    [SerializeField]
    Transform slider1;

    public void SetPercent(float percent)
    {
        gameObject.SetActive(true);
        isAuto = false;
        nowSliderValue1 = percent;
        slider1.localScale = new Vector3(nowSliderValue1, 1, 1);
    }

    public void SetPercent_Auto(float time)
    {
        gameObject.SetActive(true);
        isAuto = true;
        nowSliderValue1 = 0;
        // time must be nonzero. Example: 2 seconds gives 0.5 per second.
        speed = 1/time;
        slider1.localScale = new Vector3(nowSliderValue1, 1, 1);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    bool isAuto;
    float speed;

    [SerializeField]
    float nowSliderValue1 = 1f;

    void Update()
    {
        if (isAuto)
        {
            nowSliderValue1 += Time.deltaTime * speed;
            if(nowSliderValue1 >= 1)
            {
                nowSliderValue1 = 1;
                // Disabling the object stops Update, so the auto fill ends here.
                Close();
            }
            slider1.localScale = new Vector3(nowSliderValue1, 1, 1);

        }

    }
}
