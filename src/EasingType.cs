/// <summary>
/// Easing curves for Easing.Ease.
/// </summary>
public enum EasingType
{
    linear,
    easeInOutQuad,
}
