/*
 * Marks spawn points in a scene: each object tagged "StartLocation" carries a StartLocation
 * component with a type and a position index. The static lookups copy the transforms of matching
 * markers into StartLocData records. With canDestroy they also destroy those markers, so later
 * lookups no longer find them.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartLocation : MonoBehaviour
{
    public StartLocation.VikingType vikingType;
    public int positionIndex;

    public static List<StartLocation.StartLocData> GetLocations(StartLocation.VikingType type, bool canDestroy = false)
    {
        List<StartLocation.StartLocData> list = new List<StartLocation.StartLocData>();
        GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("StartLocation");
        for (int index = 0; index < gameObjectsWithTag.Length; ++index)
        {
            GameObject gameObject = gameObjectsWithTag[index];
            StartLocation component = gameObject.GetComponent<StartLocation>();
            // Each tagged object is expected to carry a StartLocation component, since its fields
            // are read without a check.
            if (type == component.vikingType)
            {
                list.Add(new StartLocation.StartLocData(component.vikingType, component.positionIndex, gameObject.transform.position, gameObject.transform.rotation));
                if (canDestroy)
                    Object.DestroyImmediate(gameObject);
            }
        }
        // An empty result comes back as null rather than an empty list, so callers must check for
        // null.
        return list.Count > 0 ? list : null;
    }

    public static StartLocation.StartLocData GetLocation(StartLocation.VikingType type, int index = 0, bool canDestroy = false)
    {
        StartLocation.StartLocData startLocData = null;
        GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("StartLocation");
        for (int index1 = 0; index1 < gameObjectsWithTag.Length; ++index1)
        {
            GameObject gameObject = gameObjectsWithTag[index1];
            StartLocation component = gameObject.GetComponent<StartLocation>();
            // The loop does not stop at a match: with several markers of the same type and index,
            // the last one in FindGameObjectsWithTag's order is returned, and with canDestroy all
            // of them are destroyed.
            if (type == component.vikingType && index == component.positionIndex)
            {
                startLocData = new StartLocation.StartLocData(component.vikingType, component.positionIndex, gameObject.transform.position, gameObject.transform.rotation);
                if (canDestroy)
                    Object.DestroyImmediate(gameObject);
            }
        }
        return startLocData;
    }

    public class StartLocData
    {
        public StartLocation.VikingType vikingType;
        public int positionIndex;
        public Vector3 position;
        public Quaternion rotation;

        public StartLocData(StartLocation.VikingType type, int index, Vector3 pos, Quaternion rot)
        {
            this.vikingType = type;
            this.positionIndex = index;
            this.position = pos;
            this.rotation = rot;
        }
    }

    public enum VikingType
    {
        MeleeViking,
        RangeViking,
        NPCBoss,
        Enemy,
        Other,
        Exit,
    }
}
