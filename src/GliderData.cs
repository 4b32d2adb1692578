/*
 * Keeps a player's persistent SaveData next to per-run counters that are not saved. The
 * constructor calls Reset, which swaps in a new SaveData with every toggle on, every counter at
 * zero, both lists empty and every glider and gift flag false.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class GliderData
{
    /// <summary>
    /// Reset replaces this object rather than clearing it, so references taken earlier still see
    /// the old values.
    /// </summary>
    public SaveData save;

    /// <summary>
    /// Reset never touches these run fields, so they keep their values across a reset.
    /// </summary>
    public long combo;
    public long bonusDistance;
    public long positionResetCount;
    public int continueCount;
    public long distance;
    public long total_distance;
    public int shopSelectIdx;

    public GliderData()
    {
        Reset();
    }

    public void Reset()
    {
        save = new SaveData();
        // Both lists start empty, not null, so later code can add entries right away.
        save.UnlockedAchievements = new List<string>();
        
        save.glider_idx = 0;
        save.bgm = true;
        save.sound = true;
        save.vib = true;
        save.ads = true;
        save.help = true;

        save.dia = 0;
        save.dia_piece = 0;
        save.total_dia = 0;
        save.total_dia_piece = 0;
        save.spend_dia = 0;

        save.total_distance = 0;
        save.best_distance = 0;

        save.altitude = 0;
        save.best_altitude = 0;

        save.wind = 0;

        save.total_fantastic_combo = 0;
        save.total_perfect = 0;
        save.total_excellent = 0;
        save.total_great = 0;
        save.total_good = 0;
        save.total_nice = 0;
        save.total_miss = 0;

        save.total_takeoff = 0;
        save.total_continue = 0;

        save.buy_glider = new List<int>();

        save.glider_facebook = false;
        save.glider_instagram = false;
        save.glider_twitter = false;

        save.total_ads = 0;
        save.noads_glider27 = false;
        save.ad_glider8 = 0;
        save.ad_glider9 = 0;
        save.ad_glider10 = 0;
        save.ad_glider13 = 0;
        save.ad_glider15 = 0;
        save.ad_glider16 = 0;
        save.ad_glider19 = 0;
        save.ad_glider21 = 0;
        save.ad_glider28 = 0;
        save.ad_glider29 = 0;
        save.ad_glider30 = 0;
        save.ad_glider34 = 0;


        // Gift flags start false on each reset.
        save.gift = false;
        save.gift_achievement = false;
    }
}
