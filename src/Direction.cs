/// <summary>
/// Which way time moves.
/// </summary>
public enum Direction
{
    Forwards,
    Backwards,

    Forward = Forwards,
}
