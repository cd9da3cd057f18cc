/*
 * Plays weapon sounds through AudioManager as one-shots attached to this transform, which Start
 * caches. Reload sounds are timed sequences of clips queued with Invoke; each Play*Reload stores a
 * volume in a shared field that the queued clips read when they play, and the matching Stop*Reload
 * cancels the queue by method name. The sequence timings are fixed and do not follow the weapon's
 * own reload time.
 */
using UnityEngine;

public class WeaponAudio : MonoBehaviour
{
    [SerializeField]
    private AudioClip fire;
    [SerializeField]
    private AudioClip dryFire;
    [SerializeField]
    private AudioClip clipOut;
    [SerializeField]
    private AudioClip clipIn;
    [SerializeField]
    private AudioClip slidePull;
    [SerializeField]
    private AudioClip slideRelease;
    [SerializeField]
    private AudioClip chain;

    private Transform myTransform;

    /// <summary>
    /// Read by every reload clip at play time, so a newer reload call changes the volume of clips
    /// still pending.
    /// </summary>
    private float volume;

    void Start()
    {
        myTransform = transform;
    }

    public void PlayFire()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(fire, myTransform, 2, 500, 0.8f, 1);
    }

    public void PlayThrowGrenade()
    {
        // Reuses the fire clip, with parameters that differ from PlayFire.
        AudioManager.PlayAudioClip_OneShotAsChild(fire, myTransform, 1, 100, 0.8f, 1);
    }

    public void PlayPistolReload(float volume)
    {
        this.volume = volume;
        // A zero volume schedules nothing. Clips follow at one-second steps from 0.5 s, ending at
        // 4.5 s.
        if (volume != 0)
        {
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1.5f);
            Invoke("PlayClipIn", 2.5f);
            Invoke("PlaySlidePull", 3.5f);
            Invoke("PlaySlideRelease", 4.5f);
        }
    }

    /// <summary>
    /// Cancels by method name, so it also stops same-named clips queued by any other reload
    /// sequence on this component.
    /// </summary>
    public void StopPistolReload()
    {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlaySlidePull");
        CancelInvoke("PlaySlideRelease");
    }

    /// <summary>
    /// Longer sequence that adds the chain clip, with two-second gaps after the first second and
    /// slide release at 9.5 s.
    /// </summary>
    public void PlayMachineGunReload(float volume)
    {
        this.volume = volume;
        if (volume != 0)
        {
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1.5f);
            Invoke("PlayClipIn", 3.5f);
            Invoke("PlayChain", 5.5f);
            Invoke("PlaySlidePull", 7.5f);
            Invoke("PlaySlideRelease", 9.5f);
        }
    }

    public void StopMachineGunReload()
    {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlayChain");
        CancelInvoke("PlaySlidePull");
        CancelInvoke("PlaySlideRelease");
    }

    /// <summary>
    /// Shotgun skips slide pull; the sequence ends at 3 s.
    /// </summary>
    public void PlayShotgunReload(float volume)
    {
        this.volume = volume;
        if (volume != 0)
        {
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1f);
            Invoke("PlayClipIn", 2f);
            Invoke("PlaySlideRelease", 3f);
        }
    }

    public void StopShotgunReload()
    {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlaySlideRelease");
    }

    /// <summary>
    /// Only the slide-release clip, 0.5 s after the call.
    /// </summary>
    public void PlayRPGReload(float volume)
    {
        this.volume = volume;
        if (volume != 0)
        {
            Invoke("PlaySlideRelease", 0.5f);
        }
    }

    public void StopRPGReload()
    {
        CancelInvoke("PlaySlideRelease");
    }

    private void PlayDryFire()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(dryFire, myTransform, 1, 50, volume, 1);
    }

    private void PlayClipOut()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(clipOut, myTransform, 1, 50, volume, 1);
    }

    private void PlayClipIn()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(clipIn, myTransform, 1, 50, volume, 1);
    }

    private void PlaySlidePull()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(slidePull, myTransform, 1, 50, volume, 1);
    }

    private void PlaySlideRelease()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(slideRelease, myTransform, 1, 50, volume, 1);
    }

    private void PlayChain()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(chain, myTransform, 1, 50, volume, 1);
    }
}
