/// <summary>
/// Turns a Direction into a sign: 1 for Forward, -1 otherwise.
/// </summary>
public static class DirectionUtils {
    public static float MultiplierValue(this Direction direction) {
        return direction == Direction.Forward ? 1f : -1f;
    }
}
