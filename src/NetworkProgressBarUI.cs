/*
 * An animated slider that climbs at a fixed rate toward a target value.
 */
using UnityEngine;

public class NetworkProgressBarUI : MonoBehaviour
{
    float nowSliderValue;
    float targetSliderValue;
    [SerializeField] UISlider slider1;
    [SerializeField] float speed = 1f;

    public void Initialized(float startValue)
    {
        // Resets only when hidden, so calling it again while the bar is shown keeps the current
        // progress.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);

            nowSliderValue = startValue;
            targetSliderValue = startValue;
            slider1.value = nowSliderValue;
        }
    }

    public void SetTargetSliderValue(float _targetSliderValue)
    {
        targetSliderValue = _targetSliderValue;
    }

    public void Close()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Rises by speed per second and then clamps. With speed 1, value 0.2 and target 0.5, the
        // value is 0.3 after 0.1 s; a lower target makes it snap down at once.
        nowSliderValue += Time.deltaTime * speed;
        nowSliderValue = nowSliderValue > targetSliderValue ? targetSliderValue : nowSliderValue;
        slider1.value = nowSliderValue;
    }
}
