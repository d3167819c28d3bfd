/*
 * Starts Partytrack once when the object starts; Update does nothing.
 */
using UnityEngine;

public class launch : MonoBehaviour
{
    void Start()
    {
        // Partytrack Initialize
        Partytrack.start(1, "sample");
    }

    void Update()
    {
    }
}
