using System;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// Value type for the JSONObject class. Specifies the type of the value stored in a JSONObject.
    /// </summary>
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
