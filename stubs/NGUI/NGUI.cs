// Stand-in for NGUI, the Unity UI plug-in: widgets that hold the state GameManager sets
// (text, sprite name, isEnabled, value, enabled); nothing is drawn.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}
