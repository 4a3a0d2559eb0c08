/// <summary>
/// Who asked for a character fade; CharacterFading keeps one alpha per owner.
/// </summary>
public enum FadeOwner
{
    Default,
    TimeBlocker,
}
