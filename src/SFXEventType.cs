/// <summary>
/// What an SFXGroupTrigger does with its sound group.
/// </summary>
public enum SFXEventType
{
    Play
}
