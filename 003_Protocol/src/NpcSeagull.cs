/*
 * Configures the seagull NPC over the NPCBase defaults: it has no rigidbody, gets a speed drawn
 * per instance, and uses its own idle and flap clips, with flap reused for turning.
 */
using UnityEngine;

// 패치워크 씬 갈매기
public class NpcSeagull : NPCBase
{
    public override void Init( GameObject owner )
    {
        base.Init( owner );
        hasRigidbody = false;
        // Float Random.Range includes both ends, so each Init picks a speed from 2.0 to 6.0, for
        // example 3.7.
        runSpeed = Random.Range( 2.0f, 6.0f );
    }

    protected override void InitAnimNames ()
    {
        base.InitAnimNames( );

        aniNameArray[0] = "building_deco_animal_seagull_idle_001";      // EActorState.PlayIdle1
        aniNameArray[3] = "building_deco_animal_seagull_flap_001";      // EActorState.Move
        aniNameArray[21] = "building_deco_animal_seagull_flap_001";     // EActorState.TrunBack
    }
}
