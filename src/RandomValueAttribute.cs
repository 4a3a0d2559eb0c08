/// <summary>
/// Fills a number field with a random value, e.g. a seed.
/// </summary>
public class RandomValueAttribute : DefaultAttribute
{
    public RandomValueAttribute(PropertyFlags flags)
    {
    }
}
