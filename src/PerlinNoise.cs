/*
 * Bobs the object on Y: flyHeight plus a Perlin value of about 0 to 1 scaled by heightScale, with
 * xScale setting the speed.
 */
using UnityEngine;

//柏林噪声：Y轴上下浮动
public class PerlinNoise : MonoBehaviour {

    public float heightScale = 1f;
    public float xScale = 1f;
    public float flyHeight;
    public bool reverse;

    // Update is called once per frame
    void Update () {
        UpDown();
    }

    void UpDown()
    {
        float height = heightScale * Mathf.PerlinNoise(Time.time * xScale, 0f);
        if (reverse)
        {
            // Mirrors about 1, not about heightScale: with scale 2 and noise 0.3 the height is
            // 0.6, and reversed it is 0.4.
            height = 1 - height;
        }
        Vector3 v3 = transform.position;
        v3.y = flyHeight + height;
        transform.position = v3;
    }
}
