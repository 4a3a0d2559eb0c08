using System.Collections.Generic;

/// <summary>
/// Hands out the items in random order, each once, then starts a new random round, so no item
/// comes back before all the others have had their turn.
/// </summary>
public class ShuffledList<T>
{
    readonly List<T> items;
    int next;

    public ShuffledList(IEnumerable<T> items)
    {
        this.items = new List<T>(items);
        next = this.items.Count;
    }

    public T GetNext()
    {
        if (next >= items.Count)
        {
            Shuffle();
            next = 0;
        }
        return items[next++];
    }

    void Shuffle()
    {
        for (int i = items.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = items[i];
            items[i] = items[j];
            items[j] = swap;
        }
    }
}
