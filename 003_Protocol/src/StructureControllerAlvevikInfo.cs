/*
 * Builds a debug label listing a StructureController's table data: indices, type, tech, level,
 * prices and build time. It refreshes every eleventh frame.
 */
using System;
using UnityEngine;

public class StructureControllerAlvevikInfo : ProfilerInfoBase
{
    public StructureController sc;
    
    public override void Init(Component component, TextMesh textMesh)
    {
        base.Init(component, textMesh);
        updateIntervalFrame = 10;

        sc = component as StructureController;
        
    }
    protected override void UpdateInfo()
    {
        base.UpdateInfo();
        // The info is read from the controller on each refresh, so changes to its structureInfo
        // appear at the next update.
        TableInfo.StructureInfo si = sc.structureInfo;

        textBuilder.AppendLine("Idx : " + si.bldgIdx );
        textBuilder.AppendLine("BuildIdx : " + si.buildingType );
        textBuilder.AppendLine("Type : " + si.type );
        textBuilder.AppendLine("Tech : " + si.tech );        
        textBuilder.AppendLine("Level : " + si.level );
        textBuilder.AppendLine("Price : " + si.price + " /Cash : " + si.cash + " /SellCost : " + si.sellCost);
        textBuilder.AppendLine("BuildTime : " + si.buildTime );

        // Together with the base unit, this gives a six-unit lift.
        AddedPos.y += 5f;
    }
}
