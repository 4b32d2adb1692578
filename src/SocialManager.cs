/*
 * Wraps Unity's Social API, with Google Play Games activated on Android, for sign-in, achievements
 * and leaderboards. SignIn authenticates, and OnAuthenticate stores the result in Authenticated
 * and in a new UserData before telling the login screen. ReportAchievement compares a saved total
 * with the platform's tier thresholds and reports each reached tier that the save has not yet
 * unlocked; its callback records the tier and sets the gift flag. Each report, post and
 * leaderboard view returns at once while Authenticated is false.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// The games sign-in service: signs the player in, reports the achievement tiers the saved totals
/// have reached and posts the records to the leaderboards. Nothing is reported while signed out.
/// </summary>
public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Set only by OnAuthenticate and cleared by Init and SignOut; every report and post checks it.
    /// </summary>
    [HideInInspector] public bool Authenticated = false;

    /// <summary>
    /// Keeps Play Games from being activated more than once across repeated sign-ins.
    /// </summary>
    private bool activated = false;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    public void Init()
    {
        Authenticated = false;
    }

    /// <summary>
    /// Signs in (the name is the callers' spelling) and answers the login screen.
    /// </summary>
    public void SignIn()
    {
        // Play Games becomes the Social platform only on Android; other platforms keep Unity's
        // default.
        if (IsAndroid() && activated == false)
        {
            PlayGamesPlatform.DebugLogEnabled = GameConsts.PlayGamesDebugLogsEnabled;
            PlayGamesPlatform.Activate();
            activated = true;
        }

        // The result arrives in OnAuthenticate.
        Social.localUser.Authenticate(OnAuthenticate);
    }

    private void OnAuthenticate(bool success)
    {
        Authenticated = success;

        // A fresh UserData replaces the old one; Guest is cleared and the name and id are filled
        // in only on success.
        UserData user = new UserData();
        if (success == true)
        {
            user.Guest = false;
            user.UserName = Social.localUser.userName;
            user.UserID = Social.localUser.id;
        }
        Singleton<WindIsComing>.Instance.Data.User = user;

        if (success == true)
        {
            Singleton<WindIsComing>.Instance.Scene.Title.loginUI.LoginSuccess();
        }
        else
        {
            Singleton<WindIsComing>.Instance.Scene.Title.loginUI.LoginFail();
        }
    }

    /// <summary>
    /// Signs out; the player becomes the guest and the login screen opens again.
    /// </summary>
    public void SignOut()
    {
        if (IsAndroid())
        {
            // Only Play Games is signed out; on other platforms just the local state is cleared.
            PlayGamesPlatform.Instance.SignOut();
        }

        Authenticated = false;
        Singleton<WindIsComing>.Instance.Data.User = new UserData();
        // DataSave writes only the glider save; the User object is not part of it.
        Singleton<WindIsComing>.Instance.Data.DataSave();

        Singleton<WindIsComing>.Instance.Scene.Title.GoLoginUI();
    }

    /// <summary>
    /// Reports every tier of the kind that the saved total has reached and that was not unlocked
    /// before; a new one sets the achievement gift.
    /// </summary>
    public void ReportAchievement(GameConsts.ACHIEVEMENTS kind)
    {
        if (Authenticated == false)
        {
            return;
        }

        string[] ids;
        long[] amounts;
        // A kind with no tier arrays reports nothing.
        if (GetAchievements(kind, out ids, out amounts) == false)
        {
            return;
        }

        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;
        long value = GetAchievementValue(kind, save);

        // Walks the tiers up to the shorter array; for example, amounts {1000, 5000} with a value
        // of 3000 report only the first tier, and only if it is not unlocked yet.
        for (int i = 0; i < ids.Length && i < amounts.Length; i++)
        {
            string id = ids[i];
            if (value < amounts[i] || save.UnlockedAchievements.Contains(id))
            {
                continue;
            }

            // Reports 100 percent; the id is stored only when the report succeeds, so a failed
            // tier is tried again at the next report.
            Social.ReportProgress(id, 100.0, (bool success) =>
            {
                // Checked again inside the callback, since two reports of the same tier can be in
                // flight before either answers.
                if (success == true && save.UnlockedAchievements.Contains(id) == false)
                {
                    save.UnlockedAchievements.Add(id);
                    // The gift flag is set in memory only; nothing here saves it.
                    save.gift_achievement = true;
                }
            });
        }
    }

    /// <summary>
    /// Catches up every kind at once, such as tiers reached while signed out.
    /// </summary>
    public void ReportAchievements()
    {
        ReportAchievement(GameConsts.ACHIEVEMENTS.DISTANCE);
        ReportAchievement(GameConsts.ACHIEVEMENTS.TAKEOFF);
        ReportAchievement(GameConsts.ACHIEVEMENTS.GLIDER);
        ReportAchievement(GameConsts.ACHIEVEMENTS.FANTASTIC_COMBO);
    }

    /// <summary>
    /// Posts best distance, total takeoffs and total fantastic combos, in RANKS order.
    /// </summary>
    public void PostToLeaderboard()
    {
        if (Authenticated == false)
        {
            return;
        }

        // Leaderboard ids are indexed by the RANKS value, with one array per platform.
        string[] boards = IsIos() ? GameConsts.iOS_LeaderboardId : GameConsts.Android_LeaderboardId;
        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;

        // Three separate posts; a failure is only logged by OnReportScore.
        Social.ReportScore(save.best_distance, boards[(int)GameConsts.RANKS.DISTANCE], OnReportScore);
        Social.ReportScore(save.total_takeoff, boards[(int)GameConsts.RANKS.TAKEOFF], OnReportScore);
        Social.ReportScore(save.total_fantastic_combo, boards[(int)GameConsts.RANKS.FANTASTIC_COMBO], OnReportScore);
    }

    private void OnReportScore(bool success)
    {
        if (success == false)
        {
            Debug.LogError("ReportScore fail");
        }
    }

    public void ShowLeaderboardUI()
    {
        if (Authenticated == false)
        {
            return;
        }

        Social.ShowLeaderboardUI();
    }

    private long GetAchievementValue(GameConsts.ACHIEVEMENTS kind, SaveData save)
    {
        switch (kind)
        {
            case GameConsts.ACHIEVEMENTS.DISTANCE:
                return save.total_distance;
            case GameConsts.ACHIEVEMENTS.TAKEOFF:
                return save.total_takeoff;
            case GameConsts.ACHIEVEMENTS.GLIDER:
                // Counts the owned gliders, which include the default one that DataManager adds to
                // every save.
                return save.buy_glider.Count;
            case GameConsts.ACHIEVEMENTS.FANTASTIC_COMBO:
                return save.total_fantastic_combo;
        }
        // An unknown kind counts as 0.
        return 0;
    }

    /// <summary>
    /// The platform's Id and Amount arrays of a kind, paired by index.
    /// </summary>
    private bool GetAchievements(GameConsts.ACHIEVEMENTS kind, out string[] ids, out long[] amounts)
    {
        // Anything other than an iPhone player build uses the Android arrays.
        bool ios = IsIos();
        switch (kind)
        {
            case GameConsts.ACHIEVEMENTS.DISTANCE:
                ids = ios ? GameConsts.iOS_Achievements_Distance_Id : GameConsts.Android_Achievements_Distance_Id;
                amounts = ios ? GameConsts.iOS_Achievements_Distance_Amount : GameConsts.Android_Achievements_Distance_Amount;
                return true;
            case GameConsts.ACHIEVEMENTS.TAKEOFF:
                ids = ios ? GameConsts.iOS_Achievements_TakeOff_Id : GameConsts.Android_Achievements_TakeOff_Id;
                amounts = ios ? GameConsts.iOS_Achievements_TakeOff_Amount : GameConsts.Android_Achievements_TakeOff_Amount;
                return true;
            case GameConsts.ACHIEVEMENTS.GLIDER:
                ids = ios ? GameConsts.iOS_Achievements_Glider_Id : GameConsts.Android_Achievements_Glider_Id;
                amounts = ios ? GameConsts.iOS_Achievements_Glider_Amount : GameConsts.Android_Achievements_Glider_Amount;
                return true;
            case GameConsts.ACHIEVEMENTS.FANTASTIC_COMBO:
                ids = ios ? GameConsts.iOS_Achievements_FantasticCombo_Id : GameConsts.Android_Achievements_FantasticCombo_Id;
                amounts = ios ? GameConsts.iOS_Achievements_FantasticCombo_Amount : GameConsts.Android_Achievements_FantasticCombo_Amount;
                return true;
        }
        // The out parameters must be set on this path too; the false result stops the caller.
        ids = null;
        amounts = null;
        return false;
    }

    private bool IsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    private bool IsIos()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
