/*
 * Configures the dog NPC on top of NPCBase. Init runs the base setup first and then overrides
 * speed and rigidbody use. InitAnimNames fills the base clip table before replacing only the slots
 * the dog has its own clips for.
 */
using UnityEngine;

// 패치워크 씬 강아지
public class NpcDog : NPCBase
{
    public override void Init( GameObject owner )
    {
        base.Init( owner );
        runSpeed = 1.5f;
        hasRigidbody = false;
    }

    protected override void InitAnimNames ()
    {
        base.InitAnimNames( );

        aniNameArray[0] = "building_deco_animal_dog_idle_001";      // EActorState.PlayIdle1
        aniNameArray[2] = "building_deco_animal_dog_walk_001";      // EActorState.Patrol
        aniNameArray[3] = "building_deco_animal_dog_run_001";       // EActorState.Move
        aniNameArray[4] = "building_deco_animal_dog_bark_001";      // EActorState.Talk
        aniNameArray[5] = "building_deco_animal_dog_bark_001";      // EActorState.Special
        aniNameArray[21] = "building_deco_animal_dog_turn_001";     // EActorState.TrunBack
    }
}
