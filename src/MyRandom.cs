/*
 * Random points on the XZ plane, with y left at 0: a square band, a ring or a circle edge around
 * the origin, all drawn with Unity's float Random.Range, which includes both ends.
 */
using UnityEngine;

public class MyRandom : MonoBehaviour
{
    //两个立方体间的随机点-XZ
    public static Vector3 BetweenTwoCubesRandomPoint2D(float minHalfOfCubeSide, float maxHalfOfCubeSide)
    {
        Vector3 v3 = Vector3.zero;
        v3.y = 0;
        // a picks which axis gets the band: 0 puts x between the two half-sides with either sign
        // and lets z run freely, 1 swaps the roles. With min 10 and max 20, x falls in 10..21 or
        // between -10 and -21, and z falls in -20..21.
        int a = Random.Range(0, 2);
        //在第一、第二象限
        if (a == 0)
        {
            int b = Random.Range(0, 2);
            v3.x += b == 0 ? Random.Range(minHalfOfCubeSide, maxHalfOfCubeSide + 1f) : Random.Range(-minHalfOfCubeSide, -maxHalfOfCubeSide - 1f);
            v3.z += Random.Range(-maxHalfOfCubeSide, maxHalfOfCubeSide + 1f);
        }
        //在第三、第四象限
        else
        {
            v3.x += Random.Range(-maxHalfOfCubeSide, maxHalfOfCubeSide + 1f);
            int b = Random.Range(0, 2);
            v3.z += b == 0 ? Random.Range(minHalfOfCubeSide, maxHalfOfCubeSide + 1f) : Random.Range(-minHalfOfCubeSide, -maxHalfOfCubeSide - 1f);
        }

        return v3;
    }

    //两个球间的随机点-XZ
    public static Vector3 BetweenTwoSpheresRandomPoint2D(float minSphereRadius, float maxSphereRadius)
    {
        // The random x and z only give a direction; normalizing it and scaling by a length from
        // min to max+1 puts the point in the ring.
        float x = Random.Range(-1f, 1.1f);
        float z = Random.Range(-1f, 1.1f);
        Vector3 v3 = new Vector3(x, 0, z);
        Vector3 one = v3.normalized * Random.Range(minSphereRadius, maxSphereRadius + 1f);
        return one;
    }

    //球上的随机点-XZ
    public static Vector3 SpheresSideRandomPoint2D(float radius)
    {
        float x = Random.Range(-1f, 1.1f);
        float z = Random.Range(-1f, 1.1f);
        Vector3 v3 = new Vector3(x, 0, z);
        Vector3 one = v3.normalized * radius;
        return one;
    }
}
