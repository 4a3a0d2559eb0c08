/*
 * Extension helpers that test identifiers against a single filter value or a filter array, where
 * Unknown or an empty list acts as a wildcard.
 */
using UnityEngine;

public static class CharacterIdentifierHelper
{
    public static bool Matches(this CharacterIdentifier thiz, CharacterIdentifier other)
    {
        // Unknown is a wildcard only on the left: Unknown.Matches(X) is true, but
        // X.Matches(Unknown) is false unless X is Unknown.
        return thiz == CharacterIdentifier.Unknown || thiz == other;
    }

    public static bool Matches(this CharacterIdentifier[] identityArray, CharacterIdentifier toFind)
    {
        // A null or empty array matches every identifier; otherwise the identifier must be in the
        // array.
        return identityArray == null || identityArray.Length == 0 || identityArray.Contains(toFind);
    }

    /// <summary>
    /// Throws on a null array, which is why Matches checks for null first.
    /// </summary>
    public static bool Contains(this CharacterIdentifier[] identityArray, CharacterIdentifier toFind)
    {
        for (int i = 0; i < identityArray.Length; i++)
        {
            if (identityArray[i] == toFind)
                return true;
        }
        return false;
    }
}
