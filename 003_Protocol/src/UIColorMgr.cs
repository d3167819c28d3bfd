/*
 * Holds a fixed palette of UI colors on one class derived from Singleton and exposes each through
 * a read-only property. GetItemFontColor picks an item text color from that palette by index.
 */
using UnityEngine;

public class UIColorMgr : Singleton<UIColorMgr>
{

	/// <summary>
	/// Nothing in this class writes these fields after their initializers, so every property below
	/// keeps returning the same value.
	/// </summary>
	private	Color lackColor = new Color(1.0f, 0.3137255f, 0.0f, 1.0f); //FF5000
	private Color gray = new Color(0.48235294f, 0.48235294f, 0.48235294f, 1.0f);
	private Color blue = new Color(0.0f, 0.49803922f, 0.78431374f, 1.0f);
	private Color shopblue = new Color(0.23137255f, 0.6156863f, 0.79607844f, 1.0f);
	private Color shoporange = new Color(0.91764706f, 0.45490196f, 0.0f, 1.0f);
	private Color red = new Color(0.9822222f, 0.34901962f, 0.30980393f, 1.0f);
	private Color brown = new Color(0.28627452f, 0.21960784f, 0.15686275f, 1.0f);
	private Color friendListbrown = new Color(0.6431373f, 0.46666667f, 0.34901962f, 1.0f);
	private Color friendVisitYellow = new Color(1.0f, 0.6745098f, 0.1254902f, 1.0f);
	private Color itemGrey = new Color(0.3529412f, 0.3529412f, 0.3529412f, 1.0f);
	private Color modifyBrown = new Color(0.75686276f, 0.5803922f, 0.45490196f, 1.0f);

    /// <summary>
    /// Color is a struct, so each getter hands back a copy, and a caller that changes the returned
    /// value leaves the stored palette untouched.
    /// </summary>
    public Color mlackColor { get { return lackColor; } }
    public Color mGray { get { return gray; } }
    public Color mBlue { get { return blue; } }
    public Color mShopBlue { get { return shopblue; } }
    public Color mShopOrange { get { return shoporange; } }
    public Color mRed { get { return red; } }
    public Color mBrown { get { return brown; } }
    public Color mFriendListbrown { get { return friendListbrown; } }
    public Color mFriendVisitYellow { get { return friendVisitYellow; } }

    public Color mItemGrey { get { return itemGrey; } }
    public Color mModifyBrown { get { return modifyBrown; } }

	/// <summary>
	/// Only index 2 gives mItemGrey; 1 and every other value, such as 0, 3 or -1, fall through to
	/// white.
	/// </summary>
	public Color GetItemFontColor(int index){
		if(index == 1){
			return Color.white;
		}
		else if(index == 2){
			return mItemGrey;
		}

		return Color.white;
	}
}
