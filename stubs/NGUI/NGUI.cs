// Stand-in for NGUI, the 2D interface library: widgets that hold what they show (a label's text, a
// sprite's name, an alpha) and say it in the screen text. Touches arrive as messages from FrameLoop.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[SerializeField] protected float alphaValue = 1f;
	public virtual float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
}

public class UIWidget : UIRect, IScreenText
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public override float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }
	public virtual string Shows() { return null; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	public override string Shows() { return "label=\"" + text.Replace("\n", "\\n") + "\"" + (alpha < 1f ? " alpha=" + alpha.ToString("0.##") : ""); }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public override string Shows() { return "sprite=" + spriteName + " alpha=" + alpha.ToString("0.##"); }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public override string Shows() { return "sprite=" + (sprite2D == null ? "-" : sprite2D.name) + " alpha=" + alpha.ToString("0.##"); }
}

public class UIPanel : UIRect
{
	public int depth;
}
