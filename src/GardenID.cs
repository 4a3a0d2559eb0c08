/// <summary>
/// Every garden in play order. Progress is saved as these values and compared with them, so a later
/// garden always has the higher value; each memory's snapshot comes after its gardens, and NONE (0)
/// is no garden at all.
/// </summary>
public enum GardenID
{
    NONE,

    S01G1_MovingIn_LanternIsland,
    S01G2_MovingIn_FrontDoor,
    S01GX_MovingIn_Snapshot,

    S02G1_Backyard_JumperIntro,
    S02G2_Backyard_Hillshoist,
    S02GX_Backyard_Snapshot,

    S03G1_Inside_Boardgames,
    S03G2_Inside_Console,
    S03G3_Inside_Couch,
    S03GX_Inside_Snapshot,

    S04G1_Treehouse_Saw,
    S04G2_Treehouse_Jumptown,
    S04G3_Treehouse_Pulley,
    S04GX_Treehouse_Snapshot,

    S05G2_Museum_Computer,
    S05G3_Museum_Dino,
    S05GX_Museum_Snapshot,

    S06G1_Drain_Outer,
    S06G2_Drain_ExposedWires,
    S06G3_Drain_DeepDrain,
    S06GX_Drain_Snapshot,

    S07G1_Stargazing_Playground,
    S07G2_Stargazing_Music,
    S07G3_Stargazing_Telescope,
    S07GX_Stargazing_Snapshot,

    S20G1_Finale_G1,
    S20G2_Finale_G2,
    S20G3_Finale_G3,
}
