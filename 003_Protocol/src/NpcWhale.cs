/*
 * Configures the whale NPC. Unlike the dog, gull and ship, it keeps a rigidbody, with a collider
 * radius of 2.5. It reuses its perform clip for both moving and turning.
 */
using UnityEngine;

// 패치워크 씬 고래
public class NpcWhale : NPCBase
{
    public override void Init( GameObject owner )
    {
        base.Init( owner );
        runSpeed = 5.0f;
        hasRigidbody = true;
        colliderRadius = 2.5f;
    }

    protected override void InitAnimNames ()
    {
        base.InitAnimNames( );

        aniNameArray[0] = "building_deco_animal_whale_idle_001";         // EActorState.PlayIdle1
        aniNameArray[3] = "building_deco_animal_whale_perform_001";     // EActorState.Move
        aniNameArray[21] = "building_deco_animal_whale_perform_001";    // EActorState.TrunBack
    }
}
