// Stand-in for NGUI's UI2DSprite: a widget drawing a Unity 2D sprite (only its colour is used).
public class UI2DSprite : UIWidget
{
}
