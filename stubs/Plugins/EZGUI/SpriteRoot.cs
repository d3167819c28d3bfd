// Stand-in for the EZ GUI kit (a locally modified copy): the sprite base. It holds its size, pixel rect,
// colour, material and hidden state; drawing does nothing.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }

	public float width;
	public float height;
	public bool autoResize;
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
	public Color color = Color.white;
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;
	public Material material;
	public Texture texture;
	protected Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	protected bool m_hidden;
	protected Camera renderCamera;

	public ANCHOR_METHOD Anchor
	{
		get { return anchor; }
		set { anchor = value; }
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	public Vector2 ImageSize
	{
		get { return pixelDimensions; }
	}

	public virtual void SetColor (Color c)
	{
		color = c;
	}

	public virtual void SetSize (float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetLowerLeftPixel (Vector2 lowerLeft)
	{
		lowerLeftPixel = lowerLeft;
	}

	public void SetLowerLeftPixel (float x, float y)
	{
		lowerLeftPixel = new Vector2(x, y);
	}

	public void SetPixelDimensions (Vector2 size)
	{
		pixelDimensions = size;
	}

	public void SetPixelDimensions (float x, float y)
	{
		pixelDimensions = new Vector2(x, y);
	}

	// The world size follows the pixel size one to one.
	public void CalcSize ()
	{
		SetSize(pixelDimensions.x, pixelDimensions.y);
	}

	public void SetUVs (Rect uv)
	{
		uvRect = uv;
	}

	public Rect GetUVs ()
	{
		return uvRect;
	}

	public void UpdateUVs ()
	{
		if (autoResize)
			CalcSize();
	}

	public void SetMaterial (Material mat)
	{
		material = mat;
	}

	public void SetTexture (Texture tex)
	{
		texture = tex;
	}

	public virtual void Hide (bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden ()
	{
		return m_hidden;
	}

	public void Unclip ()
	{
	}

	public void UpdateCamera ()
	{
	}
}

public class SimpleSprite : SpriteRoot
{
}
