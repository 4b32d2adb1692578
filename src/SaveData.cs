/*
 * Serializable record of one player's stored state: settings flags, currency and play statistics,
 * and which gliders are owned or unlocked. It has no constructor or field initializers, so a new
 * instance starts with both lists null and every number zero.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData	{

	public List<string> UnlockedAchievements;

	public int glider_idx;


	// System
	public bool bgm;
	public bool sound;
	public bool vib;
	public bool ads;
	public bool help;


	// Record
	public long dia;
	public int dia_piece;
	public long total_dia_piece;
	public long total_dia;
	public long spend_dia;

	public long total_distance;

	public long best_distance;
	public long altitude;
	public long best_altitude;
	public long wind;
	public long total_fantastic_combo;

	public long total_perfect;
	public long total_excellent;
	public long total_great;
	public long total_good;
	public long total_nice;
	public long total_miss;
	public long total_takeoff;
	public long total_continue;


	// Glider
	public List<int> buy_glider;
	public bool glider_facebook;
	public bool glider_instagram;
	public bool glider_twitter;

	// Share
	public long total_ads;

	public bool noads_glider27;

	/// <summary>
	/// These suffixes are exactly the GliderDB indices whose price_type is ADS. noads_glider27
	/// matches the single NO_ADS entry, 27.
	/// </summary>
	public int	ad_glider8;
	public int	ad_glider9;
	public int	ad_glider10;
	public int	ad_glider13;
	public int	ad_glider15;
	public int	ad_glider16;
	public int	ad_glider19;
	public int	ad_glider21;
	public int	ad_glider28;
	public int	ad_glider29;
	public int	ad_glider30;
	public int	ad_glider34;
	public bool gift;
	public bool gift_achievement;
}
