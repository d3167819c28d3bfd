/*
 * Stores parsed JSON values in read order for indexed access. ToString writes them back as each
 * value's own text, comma-joined inside brackets, so an empty array gives [].
 */
using System;
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// An ordered list of JSONValues.
    /// </summary>
    public class JSONArray
    {
        private readonly List<JSONValue> values = new List<JSONValue>();

        public int Length { get { return values.Count; } }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0 to Length - 1.
        /// </summary>
        public JSONValue this[int index] { get { return values[index]; } }

        public void Add(JSONValue value)
        {
            values.Add(value);
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (JSONValue value in values)
                parts.Add(value.ToString());
            return "[" + string.Join(",", parts.ToArray()) + "]";
        }
    }
}
