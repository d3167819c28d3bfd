using UnityEngine;

[AddComponentMenu("Vectrosity/VisibilityControlAlways")]
public class VisibilityControlAlways : MonoBehaviour
{
	RefInt m_objectNumber;
	VectorLine vectorLine; // Reference to vectorLine so it can be destroyed when it's component is destroyed
	/// <summary>
	/// Guards OnDestroy so removal and destruction happen at most once.
	/// </summary>
	bool destroyed;

	public RefInt objectNumber
	{
		get
		{
			return m_objectNumber;
		}
	}
	
	public void Setup (VectorLine line)
	{
		VectorManager.VisibilitySetup (transform, line, out m_objectNumber);
		// Drawn once at setup, because this component has no visibility callbacks to trigger a
		// later draw.
		VectorManager.DrawArrayLine2 (m_objectNumber.i);
		vectorLine = line;
	}

	void OnDestroy ()
	{
		if (destroyed)
			return;
		destroyed = true;
		VectorManager.VisibilityRemove (m_objectNumber.i);
		Vector.DestroyLine (ref vectorLine);
	}
}
