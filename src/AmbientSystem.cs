/*
 * Picks one of four lighting presets and applies it to the scene ambient colour, the active light
 * object, and the tint of the minimap sprites, the airplane cloud art and the minimap camera
 * backgrounds. RandomAmbientlLight draws an index and calls one preset. Each preset first turns
 * every light object off through CloseAll, then enables its own index. Optional references are
 * checked before use, so a preset runs with any of them left unassigned, but ambientlLights must
 * hold an entry for the preset's index.
 */
using UnityEngine;
using System;

public class AmbientSystem : UnityEngine.MonoBehaviour {

    [SerializeField] private GameObject[] ambientlLights;
	[SerializeField] private SpriteRenderer[] hdMiniMap_Aireplanes;
	[SerializeField] private SpriteRenderer[] hdMiniMap;
	[SerializeField] private CloudSystem cloudSystem_Aireplane;
	[SerializeField] private SpriteRenderer cloud_Aireplane;
	[SerializeField] private Camera miniMap1_Camera;
	[SerializeField] private Camera miniMap2_Camera;

    public void RandomAmbientlLight() {
        // Random.Range with ints excludes the upper bound, so four lights give a draw of 0 to 3;
        // an index above 3 matches no case and leaves the lighting as it was.
        switch(UnityEngine.Random.Range(0, ambientlLights.Length)){
            case 0: Morning(); break;
            case 1: Noon(); break;
            case 2: Sunset(); break;
            case 3: Night(); break;
        }
    }

    /// <summary>
    /// Runs before each preset so that exactly one light object from the array stays active.
    /// </summary>
    void CloseAll() {
        for (int i = 0; i < ambientlLights.Length; i++) {
            ambientlLights[i].SetActive(false);
        }
    }

    #region 各种环境（主要是摄像机口的）的优化的表现
        public void Morning() {
            CloseAll();
            // Morning and Noon set identical colours everywhere; they differ only in which light
            // object is enabled.
            ambientlLights[0].SetActive(true);
            RenderSettings.ambientLight = new Color(0.5451f, 0.5451f, 0.5451f);

			// Both minimap sprite arrays receive the same colour in every preset.
			if(hdMiniMap_Aireplanes != null && hdMiniMap_Aireplanes.Length > 0){
				for(int i=0; i<hdMiniMap_Aireplanes.Length; i++){
					hdMiniMap_Aireplanes[i].color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
				}
			}
			if(hdMiniMap != null && hdMiniMap.Length > 0){
				for(int i=0; i<hdMiniMap.Length; i++){
					hdMiniMap[i].color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
				}
			}
			// Unity's bool conversion of an object reference is false for unassigned or destroyed
			// objects, so a missing scene reference is skipped.
			if(cloudSystem_Aireplane){
				cloudSystem_Aireplane.cloudColor = new Color(255f / 255f, 255f / 255f, 255f / 255f);
			}
			if(cloud_Aireplane){
				cloud_Aireplane.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
			}
			if(miniMap1_Camera){
				miniMap1_Camera.backgroundColor = new Color(8f / 255f, 121f / 255f, 221f / 255f);
			}
			if(miniMap2_Camera){
				miniMap2_Camera.backgroundColor = new Color(8f / 255f, 121f / 255f, 221f / 255f);
			}
        }

        public void Noon() {
            CloseAll();
            ambientlLights[1].SetActive(true);
            RenderSettings.ambientLight = new Color(0.5451f, 0.5451f, 0.5451f);

			if(hdMiniMap_Aireplanes != null && hdMiniMap_Aireplanes.Length > 0){
				for(int i=0; i<hdMiniMap_Aireplanes.Length; i++){
					hdMiniMap_Aireplanes[i].color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
				}
			}
			if(hdMiniMap != null && hdMiniMap.Length > 0){
				for(int i=0; i<hdMiniMap.Length; i++){
					hdMiniMap[i].color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
				}
			}
			if(cloudSystem_Aireplane){
				cloudSystem_Aireplane.cloudColor = new Color(255f / 255f, 255f / 255f, 255f / 255f);
			}
			if(cloud_Aireplane){
				cloud_Aireplane.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
			}
			if(miniMap1_Camera){
				miniMap1_Camera.backgroundColor = new Color(8f / 255f, 121f / 255f, 221f / 255f);
			}
			if(miniMap2_Camera){
				miniMap2_Camera.backgroundColor = new Color(8f / 255f, 121f / 255f, 221f / 255f);
			}
        }

        public void Sunset() {
            CloseAll();
            // Sunset uses one tint for both minimap sprite arrays and a different one for the
            // cloud system and the cloud sprite.
            ambientlLights[2].SetActive(true);
            RenderSettings.ambientLight = new Color(0.5451f, 0.5451f, 0.5451f);

			if(hdMiniMap_Aireplanes != null && hdMiniMap_Aireplanes.Length > 0){
				for(int i=0; i<hdMiniMap_Aireplanes.Length; i++){
					hdMiniMap_Aireplanes[i].color = new Color(212f / 255f, 158f / 255f, 75f / 255f);
				}
			}
			if(hdMiniMap != null && hdMiniMap.Length > 0){
				for(int i=0; i<hdMiniMap.Length; i++){
					hdMiniMap[i].color = new Color(212f / 255f, 158f / 255f, 75f / 255f);
				}
			}
			if(cloudSystem_Aireplane){
				cloudSystem_Aireplane.cloudColor = new Color(255f / 255f, 212f / 255f, 146f / 255f);
			}
			if(cloud_Aireplane){
				cloud_Aireplane.color = new Color(255f / 255f, 212f / 255f, 146f / 255f);
			}
			if(miniMap1_Camera){
				miniMap1_Camera.backgroundColor = new Color(5f / 255f, 75f / 255f, 65f / 255f);
			}
			if(miniMap2_Camera){
				miniMap2_Camera.backgroundColor = new Color(5f / 255f, 75f / 255f, 65f / 255f);
			}
        }

        public void Night() {
            CloseAll();
            ambientlLights[3].SetActive(true);
            // Night is the only preset that moves the scene ambient colour off the grey the other
            // three share, and it gives the minimap sprites, cloud system and cloud sprite the
            // same tint.
            RenderSettings.ambientLight = new Color(0.2274f, 0.3921f, 1f);

			if(hdMiniMap_Aireplanes != null && hdMiniMap_Aireplanes.Length > 0){
				for(int i=0; i<hdMiniMap_Aireplanes.Length; i++){
					hdMiniMap_Aireplanes[i].color = new Color(152f / 255f, 174f / 255f, 255f / 255f);
				}
			}
			if(hdMiniMap != null && hdMiniMap.Length > 0){
				for(int i=0; i<hdMiniMap.Length; i++){
					hdMiniMap[i].color = new Color(152f / 255f, 174f / 255f, 255f / 255f);
				}
			}
			if(cloudSystem_Aireplane){
				cloudSystem_Aireplane.cloudColor = new Color(152f / 255f, 174f / 255f, 255f / 255f);
			}
			if(cloud_Aireplane){
				cloud_Aireplane.color = new Color(152f / 255f, 174f / 255f, 255f / 255f);
			}
			if(miniMap1_Camera){
				miniMap1_Camera.backgroundColor = new Color(4f / 255f, 83f / 255f, 220f / 255f);
			}
			if(miniMap2_Camera){
				miniMap2_Camera.backgroundColor = new Color(4f / 255f, 83f / 255f, 220f / 255f);
			}
        }
    #endregion
}
