using UnityEngine;

/// <summary>
/// This component sets the visibility of a vector line: it deactivates the line when the
/// object is not visible, and activates and draws it again when it becomes visible.
/// </summary>
[AddComponentMenu("Vectrosity/VisibilityControl")]
public class VisibilityControl : MonoBehaviour
{
	RefInt m_objectNumber;
	VectorLine vectorLine; // Reference to vectorLine so it can be destroyed when GameObject is destroyed
	/// <summary>
	/// Guards OnDestroy so the line is removed from the visibility list and destroyed at most once.
	/// </summary>
	bool destroyed;

	/// <summary>Returns the internal object number for the GameObject attached to this component.</summary>
	public RefInt objectNumber
	{
		get
		{
			return m_objectNumber;
		}
	}
	

	/// <summary>Sets the VectorLine for this object</summary>
	/// <param name="line">The VectorLine this component is attached to</param>
	/// <param name="makeBounds">Make a bounding mesh for this line. You want to set this false if you've already made the mesh with some other method.</param>
	public void Setup (VectorLine line, bool makeBounds)
	{
		if (makeBounds) VectorManager.SetupBoundsMesh (gameObject, line);
		// Fills m_objectNumber, which OnBecameVisible and OnDestroy index through .i, so Setup
		// must run before either callback fires.
		VectorManager.VisibilitySetup (transform, line, out m_objectNumber);
		vectorLine = line;
	}

	/// <summary>
	/// Makes the line visible, and draws the line (as opposed to just setting line.active = true)
	/// </summary>
	void OnBecameVisible ()
	{
		Vector.Active (vectorLine, true);
		// Redraws through the manager using this object's number rather than only flipping the
		// active flag.
		VectorManager.DrawArrayLine2 (m_objectNumber.i);
	}

	/// <summary>
	/// Deactivates the line when it's not visible by the renderer
	/// </summary>
	void OnBecameInvisible ()
	{
		Vector.Active (vectorLine, false);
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
