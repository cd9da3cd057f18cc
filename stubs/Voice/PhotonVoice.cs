// Stand-in for the voice client library: the settings, the recorder (transmit switch and audio group)
// and the speaker (plays through the AudioSource on its object). No audio is captured or sent.
using UnityEngine;

public class PhotonVoiceSettings
{
    public static readonly PhotonVoiceSettings Instance = new PhotonVoiceSettings();

    public bool AutoTransmit;
    public bool DebugInfo;
}

public class PhotonVoiceRecorder : MonoBehaviour
{
    public bool Transmit;
    public byte AudioGroup;

    void Awake()
    {
        Transmit = PhotonVoiceSettings.Instance.AutoTransmit;
    }
}

[RequireComponent(typeof(AudioSource))]
public class PhotonVoiceSpeaker : MonoBehaviour
{
}
