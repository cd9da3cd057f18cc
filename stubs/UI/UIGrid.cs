// Stand-in for the UI toolkit's grid: lays its active children out in rows of maxPerLine cells
// (0 = one row), left to right, rows going down.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            i++;
        }
    }
}
