// Stand-in for Unity's engine: the built-in components that draw, collide and look (all drawing is
// text: a renderer says which sprite it shows and how opaque).
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer, IScreenText
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public string Shows()
		{
			if (!enabled) return null;
			return "sprite=" + (sprite == null ? "-" : sprite.name) + " alpha=" + color.a.ToString("0.##");
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
	}
	public class BoxCollider : Collider { }
	public class Collider2D : Collider { }
	public class BoxCollider2D : Collider2D { }
}
