/*
 * Plays the human's sound effects through AudioManager, attaching each to this transform. Pickup,
 * weapon and water sounds are fire-and-forget one-shots. Footsteps use one looping AudioSource,
 * created on the first PlayFootsteps call and then resumed with Play and paused with Pause.
 * isPlayingFootsteps makes repeated start or stop calls do nothing.
 */
using UnityEngine;

public class HumanAudio : MonoBehaviour {

    //撿取道具
    [SerializeField]
    private AudioClip getItem = null;

    //撿取道具(武器類型)
    [SerializeField]
    private AudioClip getWeapon = null;

    //走路的聲音
    [SerializeField]
    private AudioClip footsteps = null;

    //跳入水中
    [SerializeField]
    private AudioClip fellIntoWater = null;

    //走路的聲音
    AudioSource footsteps_AudioSource = null;

    //正在播放走路的聲音
    bool isPlayingFootsteps = false;

    //撿取道具
    public void PlayGetItem() {

        AudioManager.PlayAudioClip_OneShotAsChild(getItem, transform, 1.0f, 5.0f, 0.5f, 1.0f);
    }

    //撿取道具(武器類型)
    public void PlayGetWeapon() {

        AudioManager.PlayAudioClip_OneShotAsChild(getWeapon, transform, 1.0f, 5.0f, 0.5f, 1.0f);
    }

    //跳入水中
    public void PlayFellIntoWater() {

        AudioManager.PlayAudioClip_OneShotAsChild(fellIntoWater, transform, 1.0f, 10.0f, 1.0f, 1.0f);
    }

    //播放走路的聲音
    public void PlayFootsteps() {

        if (!isPlayingFootsteps) {

            isPlayingFootsteps = true;

            //如果還沒放過走路的聲音
            if (!footsteps_AudioSource) {

                footsteps_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(footsteps, transform, 1.0f, 10.0f, 1.0f, 1.0f);
            }
            else {

                footsteps_AudioSource.Play();
            }
        }
    }

    //停止走路的聲音
    public void StopFootsteps() {

        if (isPlayingFootsteps) {

            isPlayingFootsteps = false;

            // The check also skips a source that has since been destroyed, since Unity objects
            // test false once destroyed.
            if (footsteps_AudioSource) {

                footsteps_AudioSource.Pause();
            }
        }
    }
}
