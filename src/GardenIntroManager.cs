/// <summary>
/// Scene singleton of a garden with an intro: knows the stage time at which the intro ends.
/// </summary>
public class GardenIntroManager : SingletonMonoBehaviour<GardenIntroManager>
{
    public float stageTimeEndOfIntro;

    public float GetStageTimeEndTimeOfIntro()
    {
        return stageTimeEndOfIntro;
    }
}
