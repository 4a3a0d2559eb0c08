using System;

/// <summary>
/// Editor-side reference to an asset of type T by its project path, so the asset is not pulled into
/// a build by being referenced. Subclassed per type, since Unity serializes no open generics.
/// </summary>
[Serializable]
public class EditorPathReference<T>
{
}
