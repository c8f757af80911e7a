using System;

/// <summary>
/// Names of the sound effects and music tracks that AudioController plays. Values are stored by
/// number in scenes and prefabs (CopterDetails.Sound), so new ones go at the end.
/// </summary>
public class AudioTag
{
    [Serializable]
    public enum AudioTagEffect
    {
        BonusYeah,
        ButtonShort,
        Click,
        Coin,
        CoinFly,
        Copter,
        CopterExplode,
        CopterShoot,
        CopterUnlock,
        DiamondFly,
        Error,
        FireWorks,
        LevelComplete,
        LevelUp,
        MissionBox,
        Notification,
        Present,
        Purchase,
        Reminder,
        Resetting,
        Rullutus,
        Scroller,
        Select,
        ShareButton,
        WInd,
        Warning2,
        WarningAdjustmentsOver,
        WindWarnign
    }

    [Serializable]
    public enum AudioTagMusic
    {
        ComboMode,
        MissionMode
    }
}
