using System;

/// <summary>
/// Editor-side reference to an asset by its GUID; subclassed per asset type (see CharacterData).
/// </summary>
[Serializable]
public class ObjectGUIDReference
{
}
