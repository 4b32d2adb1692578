/*
 * Holds the game's fixed settings in one static class: build and store identifiers, per-platform
 * service ids, tuning numbers for wind, gliders, camera and ground, and the enums shared by the
 * rest of the game. Many values come as separate Android and iOS copies that must be changed
 * together. Several arrays are read side by side by index, so their lengths and order have to stay
 * matched. Const members are built into each place that uses them, while the static arrays and
 * vectors are real fields that are set once, when the class is first used.
 */
using UnityEngine;

public static class GameConsts{
	public const string CompanyName = "veltetec studio";
	public const string ProductName = "Wind Is Coming";
	public const string ApplicationIdentifier = "alrador.windiscoming";

	/// <summary>
	/// The version string is the same on both platforms, but the integer codes differ (4 and 7).
	/// Google Play compares the Android code between uploads, so it has to grow with each release.
	/// </summary>
	public const string Android_BundleVersion = "1.0.1";
	public const int Android_BundleVersionCode = 4;
	/// <summary>
	/// The path is relative to the Unity project folder, as Unity editor asset paths are.
	/// </summary>
	public const string Android_KeystoreName = "Assets/Keystore/alrador.keystore";
	public const string Android_KeystorePass = "KEYSTORE_PASSWORD";
	public const string Android_KeyaliasName = "windiscoming";
	public const string Android_KeyaliasPass = "KEYALIAS_PASSWORD";

	public const string iOS_BundleVersion = "1.0.1";
	public const int iOS_BundleVersionCode = 7;
	public const string iOS_AppId = "IOS_APP_ID";
	public const string iOS_BundleId = "alrador.windiscoming";
	public const string iOS_SKU = "WindIsComing";

	public const string Android_Market = "https://play.google.com/store/apps/details?id=alrador.windiscoming";
	public const string iOS_Market = "https://itunes.apple.com/app/idIOS_APP_ID";

	public const string Android_ProductId_00 = "alrador.windiscoming_00";
	public const string iOS_ProductId_00 = "alrador.windiscoming_00";

	/// <summary>
	/// Each platform has three leaderboard ids, the same count as the members of RANKS (DISTANCE,
	/// TAKEOFF, FANTASTIC_COMBO).
	/// </summary>
	public static string[] Android_LeaderboardId = { "ANDROID_LEADERBOARD_ID_0", "ANDROID_LEADERBOARD_ID_1", "ANDROID_LEADERBOARD_ID_2" };
	public static string[] iOS_LeaderboardId = { "IOS_LEADERBOARD_ID_0", "IOS_LEADERBOARD_ID_1", "IOS_LEADERBOARD_ID_2" };

	/// <summary>
	/// Each Id array lines up by index with the Amount array of its group. For example, entry 2 of
	/// the distance ids goes with 150000. All four arrays in a group have five entries, so adding a
	/// tier means adding one entry to each of the four.
	/// </summary>
	public static string[] Android_Achievements_Distance_Id = { "ANDROID_ACHIEVEMENT_DISTANCE_ID_0", "ANDROID_ACHIEVEMENT_DISTANCE_ID_1", "ANDROID_ACHIEVEMENT_DISTANCE_ID_2", "ANDROID_ACHIEVEMENT_DISTANCE_ID_3", "ANDROID_ACHIEVEMENT_DISTANCE_ID_4" };
	public static string[] iOS_Achievements_Distance_Id = { "IOS_ACHIEVEMENT_DISTANCE_ID_0", "IOS_ACHIEVEMENT_DISTANCE_ID_1", "IOS_ACHIEVEMENT_DISTANCE_ID_2", "IOS_ACHIEVEMENT_DISTANCE_ID_3", "IOS_ACHIEVEMENT_DISTANCE_ID_4" };
	/// <summary>
	/// The amounts rise from tier to tier, and the Android and iOS copies hold the same numbers.
	/// </summary>
	public static long[] Android_Achievements_Distance_Amount = { 10000, 50000, 150000, 500000, 1000000 };
	public static long[] iOS_Achievements_Distance_Amount = { 10000, 50000, 150000, 500000, 1000000 };

	public static string[] Android_Achievements_TakeOff_Id = { "ANDROID_ACHIEVEMENT_TAKEOFF_ID_0", "ANDROID_ACHIEVEMENT_TAKEOFF_ID_1", "ANDROID_ACHIEVEMENT_TAKEOFF_ID_2", "ANDROID_ACHIEVEMENT_TAKEOFF_ID_3", "ANDROID_ACHIEVEMENT_TAKEOFF_ID_4" };
	public static string[] iOS_Achievements_TakeOff_Id = { "IOS_ACHIEVEMENT_TAKEOFF_ID_0", "IOS_ACHIEVEMENT_TAKEOFF_ID_1", "IOS_ACHIEVEMENT_TAKEOFF_ID_2", "IOS_ACHIEVEMENT_TAKEOFF_ID_3", "IOS_ACHIEVEMENT_TAKEOFF_ID_4" };
	public static long[] Android_Achievements_TakeOff_Amount = { 1, 50, 150, 500, 1000 };
	public static long[] iOS_Achievements_TakeOff_Amount = { 1, 50, 150, 500, 1000 };

	public static string[] Android_Achievements_Glider_Id = { "ANDROID_ACHIEVEMENT_GLIDER_ID_0", "ANDROID_ACHIEVEMENT_GLIDER_ID_1", "ANDROID_ACHIEVEMENT_GLIDER_ID_2", "ANDROID_ACHIEVEMENT_GLIDER_ID_3", "ANDROID_ACHIEVEMENT_GLIDER_ID_4" };
	public static string[] iOS_Achievements_Glider_Id = { "IOS_ACHIEVEMENT_GLIDER_ID_0", "IOS_ACHIEVEMENT_GLIDER_ID_1", "IOS_ACHIEVEMENT_GLIDER_ID_2", "IOS_ACHIEVEMENT_GLIDER_ID_3", "IOS_ACHIEVEMENT_GLIDER_ID_4" };
	/// <summary>
	/// The top glider threshold, 35, equals Glider_TotalCount.
	/// </summary>
	public static long[] Android_Achievements_Glider_Amount = { 5, 10, 15, 20, 35 };
	public static long[] iOS_Achievements_Glider_Amount = { 5, 10, 15, 20, 35 };

	public static string[] Android_Achievements_FantasticCombo_Id = { "ANDROID_ACHIEVEMENT_COMBO_ID_0", "ANDROID_ACHIEVEMENT_COMBO_ID_1", "ANDROID_ACHIEVEMENT_COMBO_ID_2", "ANDROID_ACHIEVEMENT_COMBO_ID_3", "ANDROID_ACHIEVEMENT_COMBO_ID_4" };
	public static string[] iOS_Achievements_FantasticCombo_Id = { "IOS_ACHIEVEMENT_COMBO_ID_0", "IOS_ACHIEVEMENT_COMBO_ID_1", "IOS_ACHIEVEMENT_COMBO_ID_2", "IOS_ACHIEVEMENT_COMBO_ID_3", "IOS_ACHIEVEMENT_COMBO_ID_4" };
	public static long[] Android_Achievements_FantasticCombo_Amount = { 1, 50, 150, 500, 1000 };
	public static long[] iOS_Achievements_FantasticCombo_Amount = { 1, 50, 150, 500, 1000 };

	/// <summary>
	/// This flag and GoogleAdsEnabled are const, so a branch on either is fixed when the code is
	/// compiled, and the compiler may warn that the other branch can't be reached.
	/// </summary>
	public const bool PlayGamesDebugLogsEnabled = false;

	// ------------------------ Common ------------------------ //
	public const float PositionResetDistance = 1000.0f;
	public const float AdsWaitTime = 10.0f;
	public const float ContinueTime = 5.0f;

	// ------------------------ GoogleAds ------------------------ //
	public const bool GoogleAdsEnabled = true;

	public const string Android_Ads_AppId = "ANDROID_ADS_APP_ID";
	public const string iOS_Ads_AppId = "IOS_ADS_APP_ID";

	/// <summary>
	/// There are ten device id strings. The blank lines inside the initializer only group them and
	/// add no entries.
	/// </summary>
	public static string[] GoogleAds_AdvertisingId = { "TEST_DEVICE_ID_0"
														
														,"TEST_DEVICE_ID_1"
														,"TEST_DEVICE_ID_2"
														
														,"TEST_DEVICE_ID_3"
														,"TEST_DEVICE_ID_4"

														,"TEST_DEVICE_ID_5"
														,"TEST_DEVICE_ID_6"
														,"TEST_DEVICE_ID_7"
														,"TEST_DEVICE_ID_8"
														
														,"TEST_DEVICE_ID_9"};


	public const string Android_Banner_AdUnitId = "ANDROID_BANNER_AD_UNIT_ID";
	public const string iOS_Banner_AdUnitId = "IOS_BANNER_AD_UNIT_ID";

	public const string Android_Interstitial_AdUnitId = "ANDROID_INTERSTITIAL_AD_UNIT_ID";
	public const string iOS_Interstitial_AdUnitId = "IOS_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// Each platform has three ad unit ids, matching the three names in
	/// GoogleAds_RewardBased_Reward and the three REWARDVIDEO_TYPE members.
	/// </summary>
	public static string[] Android_RewardBasedVideo_AdUnitId = { "ANDROID_REWARD_VIDEO_AD_UNIT_ID_0"
														,"ANDROID_REWARD_VIDEO_AD_UNIT_ID_1"
														,"ANDROID_REWARD_VIDEO_AD_UNIT_ID_2" };

	public static string[] iOS_RewardBasedVideo_AdUnitId = { "IOS_REWARD_VIDEO_AD_UNIT_ID_0"
														,"IOS_REWARD_VIDEO_AD_UNIT_ID_1"
														,"IOS_REWARD_VIDEO_AD_UNIT_ID_2" };

	/// <summary>
	/// The order matches REWARDVIDEO_TYPE: DIAMOND (0) is "diamond", GLIDER (1) is "glider" and
	/// CONTINUE (2) is "continue". Casting a REWARDVIDEO_TYPE to int therefore gives the matching
	/// index here. Like the other static arrays, its elements can be overwritten at runtime, and
	/// the change is seen everywhere.
	/// </summary>
	public static string[] GoogleAds_RewardBased_Reward = { "diamond", "glider", "continue" };

	// ------------------------ Game ------------------------ //
	#region Game Const
	public const int Game_Continue = 1;

	public const int Game_GiftDia = 20;
	public const int Game_GiftTakeOff = 10;

	public const int Game_MaxSmallDia = 10;

	public const int Game_ComboCount = 2;
	public const int Game_TutorialCount = 2;

	public const float Bonus_Distance = 500.0f;
	public const int Bonus_Distance_Dia = 1;

	/// <summary>
	/// Every GliderDB entry carries one of these values. DEFAULT is used only by entry 0, and STAR,
	/// SHARE and NO_ADS each by a single entry (25, 26 and 27).
	/// </summary>
	public enum PRICE_TYPE	{
		DEFAULT = 0,
		DIAMON = 1,
		ADS = 2,
		NO_ADS = 3,
		STAR = 4,
		SHARE = 5,
	}

	public const float DefaultGravity = 7.5f;
	/// <summary>
	/// For the heaviest weight in GliderDB, 3.4, this factor times the weight gives 0.085, about 1%
	/// of DefaultGravity.
	/// </summary>
	public const float WeightGravity = 0.025f;

	public const float DefaultSpeed = 20.0f;
	public const float GliderSpeed = 1.1f;

	public const int AdsInterstitial_TakeOff = 3;

	/// <summary>
	/// Indices of SoundManager's gem sound sources, as PlayDia takes them.
	/// </summary>
	public static class SoundDia {
		public const int DIA_1 = 1;
	}

	#endregion


	// ------------------------ Glider Info ------------------------ //
	#region Glider Info Const
	public const int Glider_TotalCount = 35;
	public const int Glider_DummyCount = 3;

	public const float Glider_LandingTime = 3.0f;
	public const float Glider_DefaultTakeOffTime = 2.0f;
	public const float Glider_DefaultTakeOffPosition = 50.0f;

	/// <summary>
	/// These are static Vector3 fields, not readonly. A Vector3 is a struct, so each read hands out
	/// a copy, but assigning to the field itself changes the value for the whole game.
	/// </summary>
	public static Vector3 Glider_DefaultPosition = new Vector3(0.0f, 20.0f, 0.0f);
	public static Vector3 Glider_DefaultScale = new Vector3(2.5f, 2.5f, 2.5f);
	#endregion


	// ------------------------ Wind Const ------------------------ //
	#region Wind Const 

	public const float Wind_DefaultMaxSpeed = 50.0f;
	public const float Wind_DistanceMaxSpeed = 15.0f;

	public const float Wind_DefaultSpeed = 35.0f;
	/// <summary>
	/// If this range is added to Wind_DefaultSpeed, the result spans 25 to 40, which stays under
	/// Wind_DefaultMaxSpeed of 50.
	/// </summary>
	public const float Wind_RandomMinSpeed = -10.0f;
	public const float Wind_RandomMaxSpeed = 5.0f;

	public const float Wind_CreateDefaultTime = 1.0f;

	public const float Wind_Add_Distance = 0.01f;
	public const float Wind_Add_Level = 0.015f;

	/// <summary>
	/// The rating distances fall from PerfectCombo (30) through Nice (2), in the same order in
	/// which WIND_STATE and HUD_EFFECT list their ratings. MissDistance (10) is separate from that
	/// chain and equals GreatDistance.
	/// </summary>
	public const float Wind_PerfectComboDistance = 30.0f;
	public const float Wind_PerfectDistance = 20.0f;
	public const float Wind_ExcellentDistance = 15.0f;
	public const float Wind_GreatDistance = 10.0f;
	public const float Wind_GoodDistance = 5.0f;
	public const float Wind_NiceDistance = 2.0f;
	public const float Wind_MissDistance = 10.0f;
	#endregion

	// ------------------------ GliderCamera Const ------------------------ //
	#region GliderCamera Const
	public const float GliderCamera_DefaultFieldView = 50.0f;
	public const float GliderCamera_DefaultNearClipPlane = 0.1f;
	public const float GliderCamera_DefaultFarClipPlane = 350.0f;

	public const float GliderCamera_DefaultFieldOfViewRate = 0.0f; 

	/// <summary>
	/// These camera vectors are mutable in the same way as the glider vectors above.
	/// </summary>
	public static Vector3 GliderCamera_InitPosition = new Vector3(8.0f, 3.0f, -9.5f);
	public static Vector3 GliderCamera_TitlePosition = new Vector3(8.0f, 3.0f, -4.75f);
	public static Vector3 GliderCamera_TakeoffPosition = new Vector3(0.0f, 15.0f, -6.0f);
	public static Vector3 GliderCamera_GamePosition = new Vector3(20.0f, 15.0f, -8.0f);
	public static Vector3 GliderCamera_LandingPosition = new Vector3(0.0f, 10.0f, -10.0f);
	public static Vector3 GliderCamera_ArrivePosition = new Vector3(5.0f, 12.0f, 12.0f);
	#endregion


	// ------------------------ Ground Const ------------------------ //
	#region Ground Const	
	public const float Ground_DefaultWidth = 100.0f;
	
	/// <summary>
	/// This is declared float but written as an integer literal, which converts implicitly to 100f.
	/// </summary>
	public const float Ground_DistanceLine = 100;
	#endregion

	// ------------------------ Cloud Const ------------------------ //
	#region Cloud Const
	public const int Cloud_MaxCount = 8;
	#endregion

	#region Enum
	/// <summary>
	/// Only NONE has an explicit value, so LOGO, TITLE and GAME become 1, 2 and 3.
	/// </summary>
	public enum STATE		{
		NONE					= 0,
		LOGO					,
		TITLE					,
		GAME					,
	}

	/// <summary>
	/// The explicit values stop at SKY = 10, and the members after it count on from there, so
	/// GROUND is 11 and WIND is 16. Inserting a member anywhere after SKY shifts every later value.
	/// The values 0 and 5 match Unity's built-in Default and UI layer numbers.
	/// </summary>
	public enum LAYER		{

		DEFAULT					= 0,
		FX						= 1,
		UI						= 5,
		BACKGROUND_FX			= 9,
		SKY						= 10,
		GROUND					,
		GLIDER_UI				,
		CLOUND					,
		ITEM					,
		GLIDER					,
		WIND					,
	}

	/// <summary>
	/// NONE (0) and ALL (5) bracket the four categories, which match the four Id and Amount groups
	/// above.
	/// </summary>
	public enum ACHIEVEMENTS		{
		NONE						= 0,
		DISTANCE					,
		TAKEOFF						,
		GLIDER						,
		FANTASTIC_COMBO				,
		ALL							,
	}

	/// <summary>
	/// No member has an explicit value, so DISTANCE is 0, matching the first leaderboard slot.
	/// </summary>
	public enum RANKS		{
		DISTANCE				,
		TAKEOFF					,
		FANTASTIC_COMBO			,
	}

	/// <summary>
	/// Every member has an explicit value, so the numbers stay the same even if members are
	/// reordered. Each rating has three variants in a row; for example, GREAT1 to GREAT3 are 13 to
	/// 15.
	/// </summary>
	public enum ANI_STATE		{
		IDLE					= 0	,
		TAKEOFF					= 1	,

		FLY1					= 2	,
		FLY2					= 3	,
		FLY3					= 4	,
		FLY4					= 5	,

		PERFECT_COMOB			= 6	,

		PERFECT1				= 7	,
		PERFECT2				= 8	,
		PERFECT3				= 9	,

		EXCELLENT1				= 10,
		EXCELLENT2				= 11,
		EXCELLENT3				= 12,

		GREAT1					= 13,
		GREAT2					= 14,
		GREAT3					= 15,

		GOOD1					= 16,
		GOOD2					= 17,
		GOOD3					= 18,

		NICE1					= 19,
		NICE2					= 20,
		NICE3					= 21,

		MISS					= 22,

		LANDING					= 23,
		ARRIVE					= 24,
	}

	public enum GAME_STATE		{
		NONE					= 0	,
		TAKEOFF					= 1	,
		PLAY					= 2	,
		PAUSE					= 3	,
		CONTINUE				= 4	,
		OVER					= 5	,
	}

	public enum TIME_EFFECT		{
		DAY						= 0	,
		NIGHT					= 1	,
	}

	public enum ANI_EVENT_STATE		{
		START					= 0	,
		END						= 1	,
		FINISH					= 2	,
	}

	/// <summary>
	/// This enum has PERFECTx2, which WIND_STATE lacks, so the two enums' numbers don't line up.
	/// PERFECT is 2 here but 3 in WIND_STATE, so casting one to the other through int gives the
	/// wrong rating.
	/// </summary>
	public enum HUD_EFFECT		{
		PERFECT_COMBO			= 0	,
		PERFECTx2				,
		PERFECT					,
		EXCELLENT				,
		GREAT					,
		GOOD					,
		NICE					,
		MISS					,
	}

	public enum FLY_STATE		{
		IDLE					= 0	,
		TAKEOFF					,
		FLY						,
		WIND					,
		WIND_END				,
		LANDING					,
		ARRIVE					,
	}

	public enum WIND_STATE		{
		NONE					= 0	,
		IDLE					,
		PERFECT_COMBO			,
		PERFECT					,
		EXCELLENT				,
		GREAT					,
		GOOD					,
		NICE					,
		MISS					,
	}

	/// <summary>
	/// RANDOM comes last (10), after the nine concrete effects from BANDI (1) to LANTERN (9).
	/// </summary>
	public enum BACKGROUND_EFFECT		{
		NONE					= 0	,
		BANDI					,
		FALLING_FLOWER			,
		FALLING_LEAVES			,
		FLYING_EMBER			,
		HEART					,
		SNOW					,
		SNOW1					,
		SNOW2					,
		LANTERN					,
		RANDOM					,
	}

	public enum FX_EFFECT		{
		GET_DIA				= 0	,
	}

	public enum TITLE_STATE	{
		LOGIN				= 0	,
		MENU					,
		SETTING					,
		SHOP					,
	}

	public enum REWARDVIDEO_TYPE {
		DIAMOND				= 0 ,
		GLIDER					,
		CONTINUE				,
	}

	#endregion


	// ------------------------ Trail Pos ------------------------ //
	#region Trail Pos

	public static Vector3[,] trailPos = {
			{new Vector3 (0.332f, 0.237f, -0.421f), 					Vector3.zero},
			{new Vector3 (0.311f, 0.26f, -0.288f), 						Vector3.zero},
			{new Vector3 (0.353f, 0.162f, -0.157f), 					Vector3.zero},
			{new Vector3 (0.306f, 0.248f, -0.414f), 					Vector3.zero},
			{new Vector3 (0.353f, 0.28f, -0.427f), 						Vector3.zero},
			{new Vector3 (0.357f, 0.298f, -0.423f), 					Vector3.zero},
			{new Vector3 (0.334f, 0.312f, -0.267f), 					Vector3.zero},
			{new Vector3 (0.332f, 0.259f, -0.144f), 					Vector3.zero},
			{new Vector3 (0.371f, 0.276f, -0.494f), 					Vector3.zero},
			{new Vector3 (0.38f, 0.263f, -0.163f), 						Vector3.zero},
			{new Vector3 (0.482f, 0.14f, 0.02f), 						Vector3.zero},
			{new Vector3 (0.434f, 0.094f, -0.105f), 					Vector3.zero},
			{new Vector3 (0.397f, 0.116f, -0.25f), 						Vector3.zero},
			{new Vector3 (0.4f, 0.108f, -0.261f), 						Vector3.zero},
			{new Vector3 (0.397f, 0.106f, -0.433f), 					Vector3.zero},
			{new Vector3 (0.41f, 0.065f, -0.416f), 						Vector3.zero},
			{new Vector3 (0.537f, 0.337f, 0.086f), 						Vector3.zero},
			{new Vector3 (0.323f, 0.27f, -0.094f), 						Vector3.zero},
			{new Vector3 (0.492f, 0.337f, 0.234f), 						Vector3.zero},
			{new Vector3 (0.603f, 0.326f, 0.168f), 						Vector3.zero},
			{new Vector3 (0.399f, 0.323f, 0.092f), 						Vector3.zero},
			{new Vector3 (0.319f, 0.208f, 0.048f), 						Vector3.zero},
			{new Vector3 (0.358f, 0.259f, -0.113f), 					Vector3.zero},
			{new Vector3 (0.347f, 0.316f, -0.204f), 					Vector3.zero},
			{new Vector3 (0.41f, 0.227f, -0.213f), 						Vector3.zero},
			{new Vector3 (0.333f, 0.066f, -0.405f), 					Vector3.zero},
			{new Vector3 (0.373f, 0.076f, -0.396f), 					Vector3.zero},
			{new Vector3 (0.421f, 0.103f, -0.36f), 						Vector3.zero},
			{new Vector3 (0.346f, 0.192f, -0.467f), 					Vector3.zero},
			{new Vector3 (0.41f, 0.36f, -0.387f), 						new Vector3 (0.41f, 0.023f, -0.387f)},
			{new Vector3 (0.385f, 0.286f, -0.007f), 					new Vector3 (0.198f, 0.31f, -0.712f)},
			{new Vector3 (0.522f, 0.028f, 0.05f), 						Vector3.zero},
			{new Vector3 (0.527f, 0.352f, -0.011f), 					Vector3.zero},
			{new Vector3 (0.517f, 0.306f, -0.23f), 						Vector3.zero},
			{new Vector3 (0.594f, 0.098f, -0.262f), 					Vector3.zero},
	};

	#endregion
}
