/*
 * Holds one target: its core trigger, a type string and the PhotonView at the target's root.
 * SetTarget finds that PhotonView from the hierarchy, two levels up for "Car" and one for "Human".
 */
using UnityEngine;

[System.Serializable]
public struct TargetInfo {

    public Transform coreTrigger;

    public string targetType;

    public PhotonView targetRootPhotonView;

    //設定目標資料
    public TargetInfo(Transform _coreTrigger, string _targetType, PhotonView _targetRootPhotonView) {

        coreTrigger = _coreTrigger;
        targetType = _targetType;
        targetRootPhotonView = _targetRootPhotonView;
    }

    //設定目標資料
    public void SetTarget(Transform _coreTrigger, string _targetType) {

        coreTrigger = _coreTrigger;

        targetType = _targetType;

        // Any other type keeps the previous targetRootPhotonView.
        switch (targetType) {

            //汽車
            case "Car":

                targetRootPhotonView = coreTrigger.parent.parent.GetComponent<PhotonView>();

                break;

            case "Human":

                targetRootPhotonView = coreTrigger.parent.GetComponent<PhotonView>();

                break;
        }
    }
}
