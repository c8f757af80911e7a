using System;

/// <summary>
/// Praise kinds for Praiser. No value is named in code; they come from scene data only.
/// </summary>
[Serializable]
public enum PraiseType
{
}
