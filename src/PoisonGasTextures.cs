/*
 * Swaps the pictures for the gas area between four resolution layers when SetStep receives 2, 4 or
 * 5. With fadeEffect_ON, SetStep activates the incoming layer and enables this component. Update
 * then crossfades the two layers over one second of scaled time and disables itself after hiding
 * the outgoing layer. Without the fade, the swap happens at once inside SetStep. Other step values
 * only store the step and reset the fade.
 */
using UnityEngine;

public class PoisonGasTextures : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer sprite_512;
    [SerializeField]
    SpriteRenderer sprite_256;
    [SerializeField]
    SpriteRenderer sprite_128;
    [SerializeField]
    SpriteRenderer sprite_64;
    [SerializeField]
    bool fadeEffect_ON;
    int step;

    public void SetStep(int _step)
    {
        step = _step;
        // Resetting to 0 restarts the crossfade from the outgoing layer at full opacity.
        fadeAlpha = 0;
        if (fadeEffect_ON)
        {
            switch (step)
            {
                case 2:
                    enabled = true;
                    sprite_256.gameObject.SetActive(true);
                    break;
                case 4:
                    enabled = true;
                    sprite_128.gameObject.SetActive(true);
                    break;
                case 5:
                    enabled = true;
                    sprite_64.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            switch (step)
            {
                case 2:
                    sprite_512.gameObject.SetActive(false);
                    sprite_256.gameObject.SetActive(true);
                    break;
                case 4:
                    sprite_256.gameObject.SetActive(false);
                    sprite_128.gameObject.SetActive(true);
                    break;
                case 5:
                    sprite_128.gameObject.SetActive(false);
                    sprite_64.gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets complementary alphas so the outgoing and incoming layers always add up to 1.
    /// </summary>
    void FadeInOut()
    {
        switch (step)
        {
            case 2:
                sprite_512.color = new Color(1, 1, 1, 1-fadeAlpha);
                sprite_256.color = new Color(1, 1, 1, fadeAlpha);
                break;
            case 4:
                sprite_256.color = new Color(1, 1, 1, 1 - fadeAlpha);
                sprite_128.color = new Color(1, 1, 1, fadeAlpha);
                break;
            case 5:
                sprite_128.color = new Color(1, 1, 1, 1 - fadeAlpha);
                sprite_64.color = new Color(1, 1, 1, fadeAlpha);
                break;
        }
    }

    float fadeAlpha;
    void Update()
    {
        // Grows by 1 per second, so a crossfade lasts one second of scaled time.
        fadeAlpha += Time.deltaTime;

        fadeAlpha = fadeAlpha > 1 ? 1 : fadeAlpha;

        FadeInOut();

        //移除精灵
        if(fadeAlpha==1)
        {
            enabled = false;
            switch (step)
            {
                //渐近渐出效果
                case 2:
                    sprite_512.gameObject.SetActive(false);
                    break;
                case 4:
                    sprite_256.gameObject.SetActive(false);
                    break;
                case 5:
                    sprite_128.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
