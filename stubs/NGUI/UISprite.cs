// Stand-in for NGUI's UISprite: an atlas sprite widget with a fill amount and a two-colour gradient.
using UnityEngine;

public class UISprite : UIWidget
{
    private float fill = 1f;

    public float fillAmount
    {
        get
        {
            return fill;
        }
        set
        {
            fill = Mathf.Clamp01(value);
        }
    }

    public Color gradientTop = new Color(1f, 1f, 1f, 1f);
    public Color gradientBottom = new Color(1f, 1f, 1f, 1f);
}
