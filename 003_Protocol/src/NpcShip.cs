/*
 * Configures the ship NPC with a fixed speed of 10 and no rigidbody.
 */
using UnityEngine;

public class NpcShip : NPCBase
{
    public override void Init( GameObject owner )
    {
        base.Init( owner );
        hasRigidbody = false;
        runSpeed = 10.0f;
    }

    protected override void InitAnimNames ()
    {
        // Unlike the animal NPCs, this override does not call base InitAnimNames, so only slots 0
        // and 3 are written here.
        aniNameArray[0] = "building_social_ship_stop_001";      // EActorState.PlayIdle1
        aniNameArray[3] = "building_social_ship_move_001";      // EActorState.Move
    }
}
