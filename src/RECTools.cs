/*
 * Keyboard controls for the running game: P toggles pause, digits 1 to 9 set the time scale from
 * 0.1 to 0.9, H toggles the UI camera, and A, S, D and F call ambient presets.
 */
using UnityEngine;

public class RECTools : MonoBehaviour {

    bool isPause;
    public Camera uiCamera;
    bool isHide;
    public AmbientSystem ambientSystem;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Pause();
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetTimeScale(0.1f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetTimeScale(0.2f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SetTimeScale(0.3f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            SetTimeScale(0.4f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            SetTimeScale(0.5f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            SetTimeScale(0.6f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            SetTimeScale(0.7f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            SetTimeScale(0.8f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            SetTimeScale(0.9f);
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            Hide();
        }


        if(Input.GetKeyDown(KeyCode.A))
        {
            ambientSystem.Morning();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            ambientSystem.Noon();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            ambientSystem.Sunset();
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            ambientSystem.Night();
        }
    }

    /// <summary>
    /// After a digit key isPause is false, so P then pauses instead of resuming.
    /// </summary>
    void Pause()
    {
        if (!isPause)
        {

            SetTimeScale(0);
        }
        else
        {

            SetTimeScale(1);
        }
    }


    void SetTimeScale(float timeScale)
    {
        if (timeScale == 0)
        {
            isPause = true;
        }
        else
        {
            isPause = false;
        }
        Time.timeScale = timeScale;
        // The physics step is scaled with the time scale. Example: 0.5 gives 0.01 seconds.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    void Hide()
    {
        if(!isHide)
        {
            isHide = true;
            uiCamera.enabled = false;
        }
        else
        {
           isHide = false;
            uiCamera.enabled = true;
        }
    }
}
