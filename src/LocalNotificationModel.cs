/*
 * Serializable inspector data describing one local notification: its text, its delay in seconds,
 * and an optional group of custom settings for vibration, sound and icon names, with the
 * useCustomParams flag marking that group as in use.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[Serializable]
class LocalNotificationModel
{
    public string title;
    public string message;
    public int timeDelayInSeconds;

    [Header("Customize Local Notification")]
    public bool useCustomParams;
    public LocalNotificationSettings customParams;
}

[System.Serializable]
class LocalNotificationSettings
{
    public bool isVibrationEnabled;
    [Tooltip("All icons and sound for local notifications should be saved in Plugins/Android/AN_Res/res/drawable and Plugins/Android/AN_Res/res/raw accordingly.")]
    public string soundName;
    [Tooltip("All icons and sound for local notifications should be saved in Plugins/Android/AN_Res/res/drawable and Plugins/Android/AN_Res/res/raw accordingly.")]
    public string iconName;
}
