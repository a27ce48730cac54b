using UnityEngine;

public class GameDefines
{
    // Game specific defines
    public static readonly Color LeaderboardTextColourNormal = new Color(1.0f,1.0f,1.0f);
    public static readonly Color LeaderboardTextColourFirst = new Color(252.0f/255f, 178.0f/255.0f, 43.0f/255.0f);
    public static readonly Color LeaderboardBGColourNormal = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    public static readonly Color LeaderboardBGColourPlayer = new Color(1.0f, 1.0f, 1.0f, 76.5f/255.0f);
    
    public const string RateGameLink = "http://l.melrilor.com/play/fl";
    public const string MoreGamesLink = "http://mg.melrilor.com/moregames/play?games=FL";
    public const string ForceUpgradeLink = "http://l.melrilor.com/play/FL";
    public const string SupportURL = "http://support.melrilor.com";
    public const string ShareURL = "http://mellevan.me/four";
    // For share dialogs
    public const string FacebookInviteMessageText = "ID_FACEBOOK_INVITE_MESSAGE_TEXT";
    public const string FacebookInviteMessageTitle = "ID_FACEBOOK_INVITE_DIALOG_TITLE";

    // Game specific enums
    public enum ELeaderboard
    {
        Normal,
        Watch
    };
    public enum EGameMode
    {
        NotSet,
        Normal,
    };

    // Game specific constants

    // the minimum number of leaderboard entries including user that must be present in order for the leaderboards to be shown
    public const int MinimumNumberOfLeaderboardUsers = 1; 

    public const string DisableAdsProductId = "com.melrilor.fl.disableads";

    // Game specific other
    public const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public const string GPGLeaderboardID = "YOUR_GPG_LEADERBOARD_ID";
}
