using System;

/// <summary>
/// Per-level animal data; AnimalManager holds it but reads nothing from it.
/// </summary>
[Serializable]
public class AnimalLevelInfo
{
}
