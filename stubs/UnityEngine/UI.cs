// Stand-in for Unity's UI components (UnityEngine.UI): they hold what the screen would show.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; }
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }

		public Sprite overrideSprite { get; set; }

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }
	}

	public class Button : Behaviour
	{
		public SpriteState spriteState { get; set; }
	}
}
