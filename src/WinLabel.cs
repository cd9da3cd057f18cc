/*
 * Reveals a win message on a label one piece at a time, with a sound for each piece.
 */
using UnityEngine;
using System.Collections;

public class WinLabel : MonoBehaviour
{
	[SerializeField]
	private UILabel win_UILabel;
	[SerializeField]
	private string[] text;
	[SerializeField]
	private AudioClip sound;

	public void Active()
    {
        // Chinese and English replace the serialized text; any other language keeps it.
        switch (Localization.language)
        {
            case "简体中文":
                {
                    text = new string[] {
                        "幸","存","成","功"
                    };
                    break;
                }
            case "English":
                {
                    text = new string[] {
                        "  W"," I"," N"
                    };
                    break;
                }
        }
		win_UILabel.text = string.Empty;
		// Started by name so Reset can stop it by the same name.
		StartCoroutine ("WinAnimation");
	}

	public void Reset()
	{
		StopCoroutine ("WinAnimation");
		win_UILabel.text = string.Empty;
	}

	private IEnumerator WinAnimation()
	{
		// One second before the first piece, then 0.5 s between pieces: three English pieces
		// finish at 2 s.
		yield return new WaitForSeconds (1f);
		for (int i = 0; i < text.Length; i++) {
			win_UILabel.text += text [i];
			PlaySound ();
			yield return new WaitForSeconds (0.5f);
		}
	}

	private void PlaySound()
	{
		// Plays at the world origin, not at the label.
		AudioSource.PlayClipAtPoint (sound, Vector3.zero);
	}
}
