/// <summary>
/// Two values kept together; Key and Value are other names for First and Second.
/// </summary>
public class Pair<T1, T2>
{
    public T1 First;
    public T2 Second;

    public Pair(T1 first, T2 second)
    {
        First = first;
        Second = second;
    }

    public T1 Key
    {
        get { return First; }
    }

    public T2 Value
    {
        get { return Second; }
    }
}
