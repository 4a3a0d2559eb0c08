using System;

/// <summary>
/// Ids for the vertex-paint object map; 0 means "no id", so it is never handed out.
/// </summary>
public static class GUID
{
    public static ulong GenerateULong()
    {
        ulong id;
        do
        {
            id = BitConverter.ToUInt64(Guid.NewGuid().ToByteArray(), 0);
        } while (id == 0UL);
        return id;
    }
}
