using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's data: the save and the run counters (Glider), the glider catalogue (DB) and the
/// signed-in user. The save is kept as JSON in PlayerPrefs.
/// </summary>
public class DataManager
{
    private const string SAVE_KEY = "SaveData";

    public GliderData   Glider;
    public GliderDB     DB;
    public UserData     User;

    public SaveData Save
    {
        get
        {
            return Glider.save;
        }
    }

    public DataManager()
    {
        Glider  = new GliderData();
        DB      = new GliderDB();
        User    = new UserData();

        OwnDefaultGlider(Glider.save);
    }

    public void DataSave()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonUtility.ToJson(Glider.save));
        PlayerPrefs.Save();
    }

    public void DataLoad()
    {
        // A new player has nothing stored and starts from the defaults.
        if (PlayerPrefs.HasKey(SAVE_KEY) == false)
        {
            Glider.Reset();
            OwnDefaultGlider(Glider.save);

            Singleton<WindIsComing>.Instance.Scene.Title.loginUI.DataLoadSuccess();
            return;
        }

        SaveData save = null;
        try
        {
            save = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(SAVE_KEY));
        }
        catch (System.Exception e)
        {
            Debug.LogError("DataLoad: " + e.Message);
        }

        if (save == null)
        {
            Singleton<WindIsComing>.Instance.Scene.Title.loginUI.DataLoadFail();
            return;
        }

        Glider.save = save;

        Singleton<WindIsComing>.Instance.Scene.Title.loginUI.DataLoadSuccess();
    }

    public void DataReset()
    {
        bool bgm = Glider.save.bgm;
        Glider.Reset();
        OwnDefaultGlider(Glider.save);
        DataSave();

        // What the title shows from the old save: the diamonds, the glider, the no-ads info and the
        // music.
        Singleton<WindIsComing>.Instance.Scene.Common.Reset();
        Singleton<WindIsComing>.Instance.Scene.Glider.SetGlider(Glider.save.glider_idx);
        Singleton<WindIsComing>.Instance.Scene.Title.appInfo.SetActive(Glider.save.ads == false);
        if (bgm == false)
        {
            Singleton<WindIsComing>.Instance.Scene.Sound.PlayBgm();
        }
    }

    /// <summary>
    /// The DEFAULT glider (0) is owned by every save.
    /// </summary>
    private void OwnDefaultGlider(SaveData save)
    {
        if (save.buy_glider.Contains(0) == false)
        {
            save.buy_glider.Insert(0, 0);
        }
    }

    public void SaveDia(long dia)
    {
        Glider.save.dia         += dia;
        Glider.save.total_dia   += dia;
    }

    public void SpendDia(long dia)
    {
        Glider.save.dia         -= dia;
        Glider.save.spend_dia   += dia;
    }

    public void BuyGlider(int idx)
    {
        if (Glider.save.buy_glider.Contains(idx) == false)
        {
            Glider.save.buy_glider.Add(idx);
        }

        Singleton<WindIsComing>.Instance.Social.ReportAchievement(GameConsts.ACHIEVEMENTS.GLIDER);
    }

    public GliderInfo GetInfo(int idx)
    {
        return DB.list[idx];
    }

    public float GetSpeed()
    {
        return (float)(DB.list[Glider.save.glider_idx].speed * GameConsts.GliderSpeed);
    }

    public float GetGravity()
    {
        return (float)(DB.list[Glider.save.glider_idx].weight * GameConsts.WeightGravity);
    }
}
