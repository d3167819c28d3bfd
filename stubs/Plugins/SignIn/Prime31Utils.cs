// Stand-in for the plug-in vendor's debug helper: logs an object (dictionaries and lists by entry).
using System.Collections;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            IDictionary dict = obj as IDictionary;
            IList list = obj as IList;
            if (dict != null)
                foreach (DictionaryEntry e in dict) Debug.Log(e.Key + ": " + e.Value);
            else if (list != null)
                foreach (object o in list) Debug.Log(o);
            else
                Debug.Log(obj);
        }
    }
}
