using System;

/// <summary>
/// Bonuses a landing can earn. TooLowFlying is weighted in Helipad but nothing produces it.
/// </summary>
[Serializable]
public enum BonusType
{
    PowerShot,
    Teleported,
    NoAdjusting,
    Perfect,
    TooLowFlying
}
