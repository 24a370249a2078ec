// Stand-in for the NGUI widgets: only the members the scripts use. Nothing is drawn; the player's
// `show` command prints what each widget holds.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIPopupList : MonoBehaviour
{
    public string value = string.Empty;
}
