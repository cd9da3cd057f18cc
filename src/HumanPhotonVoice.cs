using UnityEngine;

/// <summary>
/// The human's voice: the recorder sends the local player's microphone, the speaker plays what the
/// human's owner says. PhotonVoiceManager switches both through Transmit and Mute.
/// </summary>
public class HumanPhotonVoice : MonoBehaviour
{
	[SerializeField]
	private PhotonVoiceRecorder recorder;
	[SerializeField]
	private PhotonVoiceSpeaker speaker;

	public void Initialized (bool isMine)
	{
		GameObject.FindWithTag ("PhotonVoiceManager").GetComponent<PhotonVoiceManager> ().Login (this, isMine);
	}

	/// <summary>
	/// The local player speaks in the audio group of its team, so only teammates hear it. The group
	/// is worked out from the leader's id in the team id ("Team" + id) the same way on every client
	/// (0 is everyone, so 1 to 255).
	/// </summary>
	public void SetTeamVoice ()
	{
		int leaderID = int.Parse (PlayerInformation.MyTeamID.Substring ("Team".Length));
		recorder.AudioGroup = (byte)(leaderID % 255 + 1);
	}

	public void Transmit (bool b)
	{
		recorder.Transmit = b;
	}

	public void Mute (bool b)
	{
		speaker.GetComponent<AudioSource> ().mute = b;
	}
}
