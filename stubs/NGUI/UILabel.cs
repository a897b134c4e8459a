// Stand-in for NGUI's text widget UILabel and its bases UIWidget (color) and UIRect (alpha):
// they keep what is set and draw nothing. A widget's alpha is the alpha of its color.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color { get; set; } = Color.white;

	public override float alpha
	{
		get { return color.a; }
		set
		{
			Color c = color;
			c.a = value;
			color = c;
		}
	}
}

public class UILabel : UIWidget
{
	public string text { get; set; } = string.Empty;
}
