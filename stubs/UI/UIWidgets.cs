// Stand-in for the UI toolkit's widgets and localization: plain holders of what the game sets; nothing is drawn.
using UnityEngine;

public static class Localization
{
    public static string language = "English";
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color disabledColor = Color.grey;
}
