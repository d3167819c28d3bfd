/*
 * Holds one localized row: a key string and its explanation, set by position.
 */
using UnityEngine;

public struct LocaleSheet
{
    public string keyString; 
    public string explanation;

    public LocaleSheet(string _keyString, string _explanation)
    {
        keyString = _keyString;
        explanation = _explanation;
    }
}
