/// <summary>
/// Languages the game can show. English is the default.
/// </summary>
public enum GameLanguage
{
    English,
    ChineseSimplified,
}
