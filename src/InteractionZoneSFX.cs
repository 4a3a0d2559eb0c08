/// <summary>
/// Returns the interaction-zone sound group name for GameStateManager.currentGarden, choosing among
/// four fixed names by gardenId, with several gardens sharing a name through stacked case labels.
/// The result is string.Empty when there is no current garden or its id has no case, so callers
/// must handle an empty name. The comment list inside the method gives the same note for each
/// garden. A garden without a case here gets the empty result.
/// </summary>
public static class InteractionZoneSFX
{
    private const string INTERACTION_A_SHARP    =   "InteractionZone_A_Sharp";
    private const string INTERACTION_C          =   "InteractionZone_C";
    private const string INTERACTION_C_SHARP    =   "InteractionZone_C_Sharp";
    private const string INTERACTION_D          =   "InteractionZone_D";

    public static string GetInteractionSFXForCurrentLevel()
    {
        string interactionSFX   = string.Empty;

        //Here's the gardens with interaction zones:
        //01-1 lantern - D
        //01-2 front door - D
        //02-1 tricycle - C
        //02-2 hillshoist - C
        //03-1 boardgames - C
        //03-2 console - C
        //03-3 couch - C
        //04-1 saw - C#
        //04-2 treehouse - C#
        //04-3 pulley - C#
        //05-2 computer - C
        //05-3 dino - C#
        //06-1 drain outer - C#
        //06-2 drain wires - C
        //06-3 deep drain - A#
        //07-1 playground - A#
        //07-2 music - C
        //07-3 telescope - A#
        //F-1 window - D
        //F-2 - D
        //F-3 - D

        if(GameStateManager.currentGarden != null)
        {
            switch(GameStateManager.currentGarden.gardenId)
            {
                // Garden 1
                case GardenID.S01G1_MovingIn_LanternIsland:
                case GardenID.S01G2_MovingIn_FrontDoor:
                    interactionSFX  = INTERACTION_D;
                    break;
                // Garden 2
                case GardenID.S02G1_Backyard_JumperIntro:
                case GardenID.S02G2_Backyard_Hillshoist:
                    interactionSFX  = INTERACTION_C;
                    break;
                // Garden 3
                case GardenID.S03G1_Inside_Boardgames:
                case GardenID.S03G2_Inside_Console:
                case GardenID.S03G3_Inside_Couch:
                    interactionSFX  = INTERACTION_C;
                    break;
                // Garden 4
                case GardenID.S04G1_Treehouse_Saw:
                case GardenID.S04G2_Treehouse_Jumptown:
                case GardenID.S04G3_Treehouse_Pulley:
                    interactionSFX  = INTERACTION_C_SHARP;
                    break;
                // Garden 5
                case GardenID.S05G2_Museum_Computer:
                    interactionSFX  = INTERACTION_C;
                    break;
                case GardenID.S05G3_Museum_Dino:
                    interactionSFX  = INTERACTION_C_SHARP;
                    break;
                // Garden 6
                case GardenID.S06G1_Drain_Outer:
                    interactionSFX  = INTERACTION_C_SHARP;
                    break;
                case GardenID.S06G2_Drain_ExposedWires:
                    interactionSFX  = INTERACTION_C;
                    break;
                case GardenID.S06G3_Drain_DeepDrain:
                    interactionSFX  = INTERACTION_A_SHARP;
                    break;
                // Garden 7
                case GardenID.S07G1_Stargazing_Playground:
                    interactionSFX  = INTERACTION_A_SHARP;
                    break;
                case GardenID.S07G2_Stargazing_Music:
                    interactionSFX  = INTERACTION_C;
                    break;
                case GardenID.S07G3_Stargazing_Telescope:
                    interactionSFX  = INTERACTION_A_SHARP;
                    break;
                case GardenID.S20G1_Finale_G1:
                case GardenID.S20G2_Finale_G2:
                case GardenID.S20G3_Finale_G3:
                    interactionSFX  = INTERACTION_D;
                    break;

            }
        }

        return interactionSFX;
    }
}
