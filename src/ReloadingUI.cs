/*
 * Drains a radial fill from 1 to 0 over a given number of seconds, then closes itself.
 */
using UnityEngine;

public class ReloadingUI : MonoBehaviour
{
    [SerializeField]
    UISprite uiSprite;

    public void SetPercent_Auto(float _time)
    {
        this.startTime = Time.time;
        this.time = _time;
        gameObject.SetActive(true);
        isAuto = true;
        value = 1;
        speed =  1 / time;
        uiSprite.fillAmount = value;
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    bool isAuto;
    float speed;
    float startTime;
    float time;

    [SerializeField]
    float value = 1f;

    void Update()
    {
        if (isAuto)
        {
            // Computed from the start time instead of accumulated per frame. Example: 2 seconds
            // total and 0.5 elapsed gives 1.5 × 0.5 = 0.75.
            value = (time - (Time.time - startTime))*speed;
            if (value < 0)
            {
                value = 0;
                Close();
            }
            uiSprite.fillAmount = value;

        }

    }
}
