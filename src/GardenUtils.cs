/*
 * Holds the fixed play order of gardens and steps forward or backward through it.
 */
using UnityEngine;
using System;

public static class GardenUtils
{
	/// <summary>
	/// Neighbors come from this list, not from GardenID values, so stepping on from
	/// S04GX_Treehouse_Snapshot lands on S05G2_Museum_Computer.
	/// </summary>
	public static GardenID[] gardenOrder =
	{
		GardenID.S01G1_MovingIn_LanternIsland,
		GardenID.S01G2_MovingIn_FrontDoor,
		GardenID.S01GX_MovingIn_Snapshot,

		GardenID.S02G1_Backyard_JumperIntro,
		GardenID.S02G2_Backyard_Hillshoist,
		GardenID.S02GX_Backyard_Snapshot,

		GardenID.S03G1_Inside_Boardgames,
		GardenID.S03G2_Inside_Console,
		GardenID.S03G3_Inside_Couch,
		GardenID.S03GX_Inside_Snapshot,

		GardenID.S04G1_Treehouse_Saw,
		GardenID.S04G2_Treehouse_Jumptown,
		GardenID.S04G3_Treehouse_Pulley,
		GardenID.S04GX_Treehouse_Snapshot,

		GardenID.S05G2_Museum_Computer,
		GardenID.S05G3_Museum_Dino,
		GardenID.S05GX_Museum_Snapshot,

		GardenID.S06G1_Drain_Outer,
		GardenID.S06G2_Drain_ExposedWires,
		GardenID.S06G3_Drain_DeepDrain,
		GardenID.S06GX_Drain_Snapshot,

		GardenID.S07G1_Stargazing_Playground,
		GardenID.S07G2_Stargazing_Music,
		GardenID.S07G3_Stargazing_Telescope,
		GardenID.S07GX_Stargazing_Snapshot,

		GardenID.S20G1_Finale_G1,
		GardenID.S20G2_Finale_G2,
		GardenID.S20G3_Finale_G3
		};
	
    public static GardenID GetPreviousGarden(this GardenID garden)
    {
        return garden.GetGardenPlusOffset( -1 );
    }

    public static GardenID GetNextGarden(this GardenID garden)
    {
		return garden.GetGardenPlusOffset( +1 );
    }
	
	/// <summary>
	/// Finds the garden's slot in gardenOrder and adds the offset; for example,
	/// S01G2_MovingIn_FrontDoor sits at index 1, so +1 gives index 2, S01GX_MovingIn_Snapshot. The
	/// result is read through GetClamped.
	/// </summary>
	public static GardenID GetGardenPlusOffset(this GardenID garden, int offset)
	{
        int currentIndex =  gardenOrder.IndexOf( garden );
		return gardenOrder.GetClamped(currentIndex + offset);
	}
}
