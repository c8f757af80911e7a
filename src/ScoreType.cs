using System;

/// <summary>
/// The score kinds ScoreManager tracks.
/// </summary>
[Serializable]
public enum ScoreType
{
    Landing,
    Collectable,
    Special
}
