/*
 * A plant farm whose COMPLETE state overwrites decayTime with a fixed constant before the base
 * state change runs.
 */
using UnityEngine;


public class UnDeadPlantFarmInfo : PlantFarmInfo
{

	public override void SetState (FarmBase.EPlantsState _plantsState) {
		
		switch(_plantsState)
		{
		case FarmBase.EPlantsState.COMPLETE:
			decayTime = 999999999;
			break;
		default:
			break;
		}

		base.SetState(_plantsState);
	}
	
}
