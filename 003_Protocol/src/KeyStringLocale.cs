/*
 * Plain value structs, each holding one row of localized text or lookup data: a string key or an
 * integer index, plus the strings shown for it. Every constructor copies its arguments, in the
 * order given, into the public fields of matching name and does nothing else. None of these types
 * looks anything up or checks its input, so an empty or null string is stored as it is. Because
 * they are structs, default(T) or new T() without arguments leaves every string null and every
 * index 0.
 */
using UnityEngine;

public struct KeyStringLocale
{
    public string keyString;
    public string buildSelect;
    public string buildCompletion;
    public string explanation;
    public string notEnough;
    public string speechBalloon;
    public string completion;

    /// <summary>
    /// All seven parameters are strings and are taken by position, so two swapped arguments still
    /// compile and land in the wrong fields; the order must follow the field order above.
    /// </summary>
    public KeyStringLocale(string _keyString, string _buildSelect, string _buildCompletion, string _explanation, string _notEnough, string _speechBalloon, string _completion)
    {
        keyString = _keyString;
        buildSelect = _buildSelect;
        buildCompletion = _buildCompletion;
        explanation = _explanation;
        notEnough = _notEnough;
        speechBalloon = _speechBalloon;
        completion = _completion;
    }
}

public struct StructInfo
{
    public int index; 
    public string keystring; 
    public string name;

    /// <summary>
    /// index and keystring are stored as two separate fields; the constructor does not derive one
    /// from the other.
    /// </summary>
    public StructInfo(int _index, string _keystring, string _name)
    {
        index = _index;
        keystring = _keystring;
        name = _name;

    }
}

public struct MakingLocale
{
    public int index;
    public string speechBalloon;

    public MakingLocale(int _index, string _speechBalloon)
    {
        index = _index;
        speechBalloon = _speechBalloon;
    }
}

public struct TempleLocale
{
    public string keyString;
    public string vikingExplanation;
    public string skill1Explanation;
    public string skill2Explanation;

    /// <summary>
    /// Like the other structs, only positional copying happens here; the three explanation texts
    /// are kept apart so each can be read on its own.
    /// </summary>
    public TempleLocale(string _keyString, string _vikingExplanation, string _skill1Explanation, string _skill2Explanation)
    {
        keyString  = _keyString;
        vikingExplanation  = _vikingExplanation;
        skill1Explanation  = _skill1Explanation;
        skill2Explanation  = _skill2Explanation;
    }
}

public struct ItemLocale
{
    public int index;
    public string keyString;
    public string name;
    public string explanatoin;

    /// <summary>
    /// The _explanation argument is stored in the field spelled explanatoin, so readers of this
    /// struct must use that name.
    /// </summary>
    public ItemLocale(int _index, string _keyString, string _name, string _explanation)
    {
        index = _index;
        keyString = _keyString;
        name = _name;
        explanatoin = _explanation;
    }
}

public struct EtcKeyStringLocale
{
    public string keyString;
    public string explanation;
    public string guide;

    public EtcKeyStringLocale(string _keyString, string _explanation, string _guide)
    {
        keyString = _keyString;
        explanation = _explanation;
        guide = _guide;
    }
}

public struct EtcLocale
{
    public int index;
    public string explanation;
    
    public EtcLocale(int _index, string _explanation)
    {
        index = _index;
        explanation = _explanation;
    }
}

public struct EtcInfomationLocale
{
    public int index;
    public string explanation;

    public EtcInfomationLocale(int _index, string _explanation)
    {
        index = _index;
        explanation = _explanation;
    }
}

/// <summary>
/// Unlike ShipInfomation below, this row has no integer index and is keyed only by keystring.
/// </summary>
public struct BuildInfomation
{
    public string keystring;
    public string explanation;

    public BuildInfomation(string _keystring, string _explanation)
    {
        keystring = _keystring;
        explanation = _explanation;
    }
}

public struct ShipInfomation
{
    public int index; 
    public string keyString; 
    public string explanation;

    public ShipInfomation(int _index, string _keyString, string _explanation)
    {
        index = _index;
        keyString = _keyString;
        explanation = _explanation;
    }
}

public struct TipData
{
    public int index;
    public string coment;

    public TipData(int _index, string _coment)
    {
        index = _index;
        coment = _coment;
    }
}

public struct PushDesc
{
    public int index;
    public string keystring;
    public string cropitem;
    public string description;
    public string sound;

    /// <summary>
    /// The five arguments go into index, keystring, cropitem, description and sound, in that order.
    /// </summary>
    public PushDesc(int _index, string _keystring, string _cropitem, string _description, string _sound)
    {
        index = _index;
        keystring = _keystring;
        cropitem = _cropitem;
        description = _description;
        sound = _sound;
    }
}
