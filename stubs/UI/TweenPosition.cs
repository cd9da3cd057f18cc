// Stand-in for the UI toolkit's position tween: while enabled, moves localPosition from `from` to
// `to` over `duration` seconds, then stops (disables itself) and calls its onFinished delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;

    public void ResetToBeginning()
    {
        factor = 0f;
        transform.localPosition = from;
    }

    public void Play()
    {
        enabled = true;
    }

    void Update()
    {
        factor = duration > 0f ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
        transform.localPosition = Vector3.Lerp(from, to, factor);
        if (factor >= 1f)
        {
            enabled = false;
            foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
        }
    }
}

// Stand-in for the UI toolkit's event delegate: a target and the name of its public method with
// no parameters, as the inspector wires them.
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target != null) target.GetType().GetMethod(methodName, Type.EmptyTypes).Invoke(target, null);
    }
}
