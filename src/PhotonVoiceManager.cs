/*
 * Keeps the microphone transmit and mute settings in PlayerPrefs, shows them on two UI buttons and
 * pushes them to the registered voice components. Voices join through Login; only the local voice
 * receives Transmit, while mute reaches every voice. The setters keep the two states exclusive:
 * turning transmit on clears mute, and turning mute on clears transmit.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhotonVoiceManager : MonoBehaviour
{
    public static bool Microphone_Transmit
    {
        get
        {
            // Stored as 0 or 1 with a default of 0 (off); every set saves at once.
            return ((PlayerPrefs.GetInt("Microphone_Transmit", 0) == 0) ? false : true);
        }

        set
        {
            PlayerPrefs.SetInt("Microphone_Transmit", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool Microphone_Mute
    {
        get
        {
            return ((PlayerPrefs.GetInt("Microphone_Mute", 0) == 0) ? false : true);
        }

        set
        {
            PlayerPrefs.SetInt("Microphone_Mute", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    HumanPhotonVoice myHumanPhotonVoice;
    List<HumanPhotonVoice> humanPhotonVoiceList = new List<HumanPhotonVoice>();

    [SerializeField] UIButton microphone_Transmit_UIButton;
    [SerializeField] UIButton microphone_Mute_UIButton;

    void Start()
    {
        Initialized();
    }

    void Initialized()
    {
        PhotonVoiceSettings.Instance.AutoTransmit = Microphone_Transmit;
        PhotonVoiceSettings.Instance.DebugInfo = false; //False to hide it.

        // Transmit is applied first, so if both were stored as on, SetMicrophone_Transmit(true)
        // clears mute and the next line reads mute as off.
        SetMicrophone_Transmit(Microphone_Transmit);
        SetMicrophone_Mute(Microphone_Mute);
    }

    public void Login(HumanPhotonVoice _humanPhotonVoice, bool isMine)
    {
        // Voices are added without a duplicate check, and Mute later walks this whole list.
        humanPhotonVoiceList.Add(_humanPhotonVoice);

        if (isMine)
        {
            myHumanPhotonVoice = _humanPhotonVoice;
            myHumanPhotonVoice.Transmit(Microphone_Transmit);
        }

        _humanPhotonVoice.Mute(Microphone_Mute);
    }

    public void Microphone_Transmit_Switch()
    {
        if (Microphone_Transmit)
        {
            SetMicrophone_Transmit(false);
        }
        else
        {
            SetMicrophone_Transmit(true);
        }
    }

    void SetMicrophone_Transmit(bool b)
    {
        if (!b)
        {
            // Half alpha marks transmit as off, while the mute button uses half alpha to mark
            // muted.
            microphone_Transmit_UIButton.defaultColor = new Color(1, 1, 1, 0.5f);
            microphone_Transmit_UIButton.disabledColor = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            microphone_Transmit_UIButton.defaultColor = new Color(1, 1, 1, 1);
            microphone_Transmit_UIButton.disabledColor = new Color(1, 1, 1, 1);
        }

        Microphone_Transmit = b;

        if (myHumanPhotonVoice != null)
        {
            myHumanPhotonVoice.Transmit(b);
        }

        // Turning transmit on clears mute; SetMicrophone_Mute(false) does not call back, so no
        // loop forms.
        if (b)
        {
            SetMicrophone_Mute(false);
        }
    }

    public void Microphone_Mute_Switch()
    {
        if (Microphone_Mute)
        {
            SetMicrophone_Mute(false);
        }
        else
        {
            SetMicrophone_Mute(true);
        }
    }

    void SetMicrophone_Mute(bool b)
    {
        if (!b)
        {
            microphone_Mute_UIButton.defaultColor = new Color(1, 1, 1, 1);
            microphone_Mute_UIButton.disabledColor = new Color(1, 1, 1, 1);
        }
        else
        {
            microphone_Mute_UIButton.defaultColor = new Color(1, 1, 1, 0.5f);
            microphone_Mute_UIButton.disabledColor = new Color(1, 1, 1, 0.5f);
        }

        Microphone_Mute = b;

        // Null entries in the list are skipped.
        for (int i = 0; i < humanPhotonVoiceList.Count; i++)
        {
            if (humanPhotonVoiceList[i] != null)
            {
                humanPhotonVoiceList[i].Mute(b);
            }
        }

        if (b)
        {
            // Muting also turns transmit off; SetMicrophone_Transmit(false) does not call back.
            SetMicrophone_Transmit(false);
        }
    }
}
