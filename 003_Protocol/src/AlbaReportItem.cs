/*
 * Groups one scroll-list row's text labels, type icon and background button as public fields.
 */
using UnityEngine;

public class AlbaReportItem : UIListItemContainer
{
    public SpriteText mName;
    public SpriteText mLevel;
    public SpriteText explain;
    public SpriteText reward1;
    public SpriteText reward2;
    public SpriteText reward3;

    public SimpleSprite mTypeIcon;
    public BTButton BackGround;

}
