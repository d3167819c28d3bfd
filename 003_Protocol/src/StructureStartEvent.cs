/*
 * Spawns decorative animals next to a structure when it starts, but only while LandMgr reports its
 * none state. The structure's key string picks the animals: three seagulls sharing one random
 * speed, or a single dog placed in front of the structure and switched to patrol. Every spawned
 * object goes into petList, and OnDestroy removes those still alive, so the animals do not outlive
 * their structure.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StructureStartEvent : MonoBehaviour
{
    StructureController strCon;
    List<GameObject> petList = new List<GameObject>();

    static Dictionary<string, int> petLevel = new Dictionary<string, int>();

	void Start ()
    {
        if (ManagerBase<LandMgr>.instance.IsNoneState())
            StartEvent();
	}

    public void StartEvent()
    {
        strCon = GetComponent<StructureController>();
        // Without the StructureController there is no key to switch on, so nothing is spawned.
        if (strCon == null)
        {
            Debug.LogError(name + " don't have StructureController");
            return;
        }

        switch (strCon.structureInfo.keyString)
        {
            case "seagullhouse01":
                CreateDecoSeagulls();
                break;

            case "doghouse01":
                CreateDecoDog();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 갈매기 생성.
    /// </summary>
    void CreateDecoSeagulls()
    {
        // Picked once outside the loop, so all three seagulls run at the same speed.
        float speed = UnityEngine.Random.Range(2f, 6f);
        for (int i = 0; i < 3; i++)
        {
            GameObject order = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/building_deco_animal_seagull_001"));
            NpcSeagull seagull = order.GetComponent<NpcSeagull>();
            seagull.Init(order);
            seagull.runSpeed = speed;
            SeagullActor actor = order.GetComponent<SeagullActor>();
            actor.Init(seagull, null);

            // Integer Random.Range excludes the maximum, so the first argument is 1 or 2 and x is
            // -2 to 1; z is 0, 1.5 and 3 for the three birds.
            order.GetComponent<SeagullActor>().InitSeagull(UnityEngine.Random.Range(1, 3), new Vector3(UnityEngine.Random.Range(-2, 2), 0, i * 1.5f));

            petList.Add(order);
        }
    }

    /// <summary>
    /// 강아지 생성.
    /// </summary>
    void CreateDecoDog()
    {
        GameObject pet = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/building_deco_animal_dog_001"));
        NpcDog dog = pet.GetComponent<NpcDog>();
        dog.Init(pet);
        DogActor dogActor = pet.GetComponent<DogActor>();
        dogActor.Init(dog, null);

        // Half the structure's depth plus 0.5 puts the dog just past its edge; mSize.y = 4 gives
        // an offset of 2.5 on z.
        pet.transform.position = transform.position + new Vector3(0, 0, strCon.mSize.y * 0.5f + 0.5f);
        dogActor.StateMachine.ChangeState(dogActor.GetNewState(EActorState.Patrol));

        petList.Add(pet);
    }

    void OnDestroy()
    {
        if (petList != null)
        {
            for (int i = 0; i < petList.Count; i++)
            {
                // Entries may already be destroyed elsewhere, which Unity's null check reports.
                if (petList[i] != null)
                {
                    Destroy(petList[i]);
                }
            }
        }
    }
}
