/*
 * Turns notification markers on and off by type: a new achievement lights two markers at once, a
 * treasure lights one. ShowNotification plays the notification sound for every type, even when no
 * markers match.
 */
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    public enum NotificationType
    {
        NewAchievement,
        Treasure
    }

    public GameObject IngameMenuButtonNotification;
    public GameObject AchievementTabNotification;
    public GameObject TreasureNotification;

    public void ShowNotification(NotificationType type)
    {
        // The sound plays before the type check, so it is heard for any value passed.
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Notification);

        if (type == NotificationType.NewAchievement)
        {
            IngameMenuButtonNotification.SetActive(true);
            AchievementTabNotification.SetActive(true);
        }
        else if (type == NotificationType.Treasure)
        {
            TreasureNotification.SetActive(true);
        }
    }

    public void ClearNotification(NotificationType type)
    {
        if (type == NotificationType.NewAchievement)
        {
            IngameMenuButtonNotification.SetActive(false);
            AchievementTabNotification.SetActive(false);
        }
        else if (type == NotificationType.Treasure)
        {
            TreasureNotification.SetActive(false);
        }
    }
}
