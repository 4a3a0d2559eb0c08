/// <summary>
/// Text helpers.
/// </summary>
public static class StringUtils
{
    /// <summary>
    /// A case change to apply to label text.
    /// </summary>
    public enum ModifyCase
    {
        None,
        Upper,
        Lower,
    }

    /// <summary>
    /// How many times the character occurs in the text.
    /// </summary>
    public static int Count(this string text, char character)
    {
        int count = 0;
        foreach (char c in text)
        {
            if (c == character)
            {
                count++;
            }
        }
        return count;
    }
}
