// Stand-in for the EZ GUI kit (a locally modified copy): a text label. It holds its text, colour and size;
// widths are measured as one character size per character. The local copy also takes user data and an
// input delegate.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }

	public string text = "";
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Color color = Color.white;
	public float characterSize = 1f;
	public float lineSpacing = 1.1f;
	public float maxWidth;
	public object userDatas;
	protected bool m_hidden;
	protected Camera renderCamera;
	protected EZInputDelegate inputDelegate;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public string DisplayString
	{
		get { return text; }
	}

	public Anchor_Pos Anchor
	{
		get { return anchor; }
		set { anchor = value; }
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	public float TotalWidth
	{
		get
		{
			float w = 0f;
			foreach (string line in text.Split('\n'))
				w = Mathf.Max(w, GetWidth(line));
			return w;
		}
	}

	public Vector2 BottomRight
	{
		get { return new Vector2(TotalWidth, -GetDisplayLineCount() * characterSize * lineSpacing); }
	}

	public float GetWidth (string str)
	{
		return str.Length * characterSize;
	}

	public int GetDisplayLineCount ()
	{
		return text.Split('\n').Length;
	}

	public void SetCharacterSize (float size)
	{
		characterSize = size;
	}

	public void SetColor (Color c)
	{
		color = c;
	}

	public void Hide (bool tf)
	{
		m_hidden = tf;
	}

	public void Unclip ()
	{
	}

	public void UpdateCamera ()
	{
	}

	public void SetInputDelegate (EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void OnInput (ref POINTER_INFO ptr)
	{
		if (inputDelegate != null)
			inputDelegate(ref ptr);
	}
}
