/*
 * Static helpers that create a temporary GameObject with a fully 3D AudioSource, set its distance,
 * volume and pitch, and start playback. The one-shot variants schedule the object's destruction
 * after the clip's length. The child variants follow their parent and return null when no parent
 * is given.
 */
using UnityEngine;

public class AudioManager : UnityEngine.MonoBehaviour{

	//无父物体的播放一次音频
    public static AudioSource PlayAudioClip_OneShot(AudioClip clip, Vector3 position, float minDistance, float maxDistance, float volume, float pitch = 1f) {
        GameObject audioObj = new GameObject("One shot audio");
        audioObj.transform.position = position;
        
		AudioSource audioSource = audioObj.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.minDistance = minDistance;
        audioSource.maxDistance = maxDistance;
        audioSource.volume = volume;
        audioSource.pitch = pitch;
		audioSource.spatialBlend = 1f;//最好是3D音效
        audioSource.Play();
        // The returned AudioSource is destroyed with this object, so callers should not hold on to
        // it past the clip length.
        Destroy(audioObj, clip.length);

		return audioSource;
    }

	//有父物体的播放一次音频
	public static AudioSource PlayAudioClip_OneShotAsChild(AudioClip clip, Transform father, float minDistance, float maxDistance, float volume, float pitch = 1f) {
		if(father){
			GameObject audioObj = new GameObject("One shot audio");
			audioObj.transform.position = father.position;//设置为父节点位置
			// Parenting after placing the object at the parent's position keeps the sound on the
			// parent as it moves; destroying the parent also removes the sound.
			audioObj.transform.parent = father;//创建声音物体作为父物体的子物体
			
			AudioSource audioSource = audioObj.AddComponent<AudioSource>();
			audioSource.clip = clip;
			audioSource.minDistance = minDistance;
			audioSource.maxDistance = maxDistance;
			audioSource.volume = volume;
			audioSource.pitch = pitch;
			audioSource.spatialBlend = 1f;//最好是3D音效
			audioSource.Play();
			Destroy(audioObj, clip.length);
			
			return audioSource;
		}
		return null;
    }

	//循环播放并绑定在父节点上
	public static AudioSource PlayAudioClip_LoopAsChild(AudioClip clip, Transform father, float minDistance, float maxDistance, float volume, float pitch = 1f) {
		if(father){
			GameObject audioObj = new GameObject("One shot audio");
			audioObj.transform.position = father.position;//设置为父节点位置
			audioObj.transform.parent = father;//创建声音物体作为父物体的子物体
		
			AudioSource audioSource = audioObj.AddComponent<AudioSource>();
			audioSource.clip = clip;
			audioSource.minDistance = minDistance;
			audioSource.maxDistance = maxDistance;
			audioSource.volume = volume;
			audioSource.pitch = pitch;
			// The looping source has no scheduled destroy, so it lives until the caller destroys
			// it or the parent is destroyed.
			audioSource.loop = true;
			audioSource.spatialBlend = 1f;//最好是3D音效
			audioSource.Play();
		
			return audioSource;
		}
		return null;
    }
}
