/*
 * Serializable data holders that Unity can show and save in the Inspector: the local transform
 * values and parent for one prefab instance, and a speed with a direction.
 */
using UnityEngine;

//存储要实例化的预设信息
[System.Serializable]
public struct PrefabInstantiaInfo
{
    public Vector3 localPosition;
    public Vector3 localEulerAngle;
    public Vector3 localSize;
    public GameObject prefab;
    public GameObject parent;

    public PrefabInstantiaInfo(Vector3 _localPosition, Vector3 _localEulerAngle, Vector3 _localSize, GameObject _prefab, GameObject _parent)
    {
        localPosition = _localPosition;
        localEulerAngle = _localEulerAngle;
        localSize = _localSize;
        prefab = _prefab;
        parent = _parent;
    }
}

/// <summary>
/// Keeps speed and direction apart; the direction is stored as given, without normalizing.
/// </summary>
[System.Serializable]
public struct VelocityAndDirection
{
    public float velocity;
    public Vector3 direction;

    public VelocityAndDirection(float _velocity, Vector3 _direction)
    {
        velocity = _velocity;
        direction = _direction;
    }
}
