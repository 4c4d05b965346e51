/*
 * Banner size presets, plus Custom for any size outside them.
 */
using UnityEngine;

public enum BannerSize
{
    SmartBanner, Banner, MediumRectangle, IABBanner, Leaderboard, Custom 
}
