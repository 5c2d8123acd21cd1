// Stand-in for the NGUI library's UILabel, UISprite, UISlider and UIEventListener, which cannot be
// had here: only the members that the game's scripts call.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

/// <summary>A bar whose value stays between 0 and 1.</summary>
public class UISlider : MonoBehaviour
{
    float mValue = 1;

    public float value
    {
        get { return mValue; }
        set { mValue = System.Math.Clamp(value, 0f, 1f); }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>Sent by a click on the object.</summary>
    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    /// <summary>The object's listener, added the first time.</summary>
    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}
