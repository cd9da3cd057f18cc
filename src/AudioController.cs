/*
 * Fades one AudioSource up or down at one volume unit per second using coroutines. Starting a fade
 * in one direction stops a running fade in the other, and a second request in the same direction
 * is ignored while one runs. A down-fade can destroy the object when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : UnityEngine.MonoBehaviour
{
	AudioSource myAudioSource;

	void Awake(){
		myAudioSource = GetComponent<AudioSource>();
	}


	bool isVolumeUping = false;
	bool isVolumeDowning = false;

	Coroutine volumeUpCoroutine;
	Coroutine volumeDownCoroutine;

	//音量升高到指定音量
	public void VolumeUpToMax(float maxVolume)
	{
		if(!isVolumeUping){
			// The flag is set before the coroutine's first yield, so another call in the same
			// frame is already refused.
			volumeUpCoroutine = StartCoroutine(VolumeUpToMax2(maxVolume));
		}
	}
    //音量降低到指定的值
    public void VolumeDownToMin(float minVolume, bool finishedToDestroy)
    {
		if(!isVolumeDowning){
			volumeDownCoroutine = StartCoroutine(VolumeDownToMin2(minVolume, finishedToDestroy));
		}
    }

	//音量升高协程
	IEnumerator VolumeUpToMax2(float maxVolume){
		
		//如果正在执行音量减小的方法，将其取消
		if(isVolumeDowning){
			if(volumeDownCoroutine != null){
				StopCoroutine(volumeDownCoroutine);
			}
			isVolumeDowning = false;
		}

		//记录开始之前的音量
		float volume = myAudioSource.volume;

		//方法开始执行的标记
		isVolumeUping = true;
		
		//只要音量还未达到指定的值，持续添加音量
		while(volume < maxVolume){
			// Going from 0.2 to 1.0 takes about 0.8 seconds.
			volume += Time.deltaTime;
			volume = volume > maxVolume ? maxVolume : volume;
			myAudioSource.volume = volume;
			yield return null;
		}

		//方法执行完毕的标记
		isVolumeUping = false;
	}
	//音量降低协程
	IEnumerator VolumeDownToMin2(float minVolume, bool finishedToDestroy){

		//如果正在执行音量增加的方法，将其取消
		if(isVolumeUping){
			if(volumeUpCoroutine != null){
				StopCoroutine(volumeUpCoroutine);
			}
			isVolumeUping = false;
		}

		//记录开始之前的音量
		float volume = myAudioSource.volume;

		//方法开始执行的标记
		isVolumeDowning = true;
		
		//只要音量还未达到指定的值，持续减小音量
		while(volume > minVolume){
			volume -= Time.deltaTime;
			volume = volume < minVolume ? minVolume : volume;
			myAudioSource.volume = volume;
			yield return null;
		}

		//方法执行完毕的标记
		isVolumeDowning = false;

		// Not reached if an up-fade stops this coroutine first, so the object then survives.
		if(finishedToDestroy){
			Destroy(gameObject);
		}
	}
}
