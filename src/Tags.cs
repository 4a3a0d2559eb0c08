/**
* Global string tags defines in one place so that they can be used in spelling correct .compare and .tag comparisons.
*/
public class Tags
{
    /// <summary>
    /// Must match the tag name set in the Unity editor exactly.
    /// </summary>
    public const string Character = "Character";
}
