// Stand-in for the engine's UI module: the widgets that the scripts hold; Text keeps its text.
namespace UnityEngine.UI {
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { }
	public class Button : Behaviour { }
	public class Toggle : Behaviour { }
}
