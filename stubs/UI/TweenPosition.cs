// Stand-in for the UI toolkit's position tween: while enabled, moves localPosition from `from` to
// `to` over `duration` seconds, then stops (disables itself).
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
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
        if (factor >= 1f) enabled = false;
    }
}
