/*
 * Builds a fixed catalogue of 35 gliders. GliderInfo is one serializable record, and GliderDB
 * fills its list from five parallel arrays as soon as it is constructed. After construction each
 * entry's idx equals its position in the list.
 */
using System.Collections.Generic;

[System.Serializable]
public class GliderInfo	{
	public int idx;
	public string name;
	public int price;//Diamond
	public GameConsts.PRICE_TYPE price_type;
	public double speed;
	public double weight;
}

[System.Serializable]
public class GliderDB	{

	public List<GliderInfo> list;

	public GliderDB()	{
		list = new List<GliderInfo> ();
		Create ();
	}

	/// <summary>
	/// Reads the five local arrays column by column: index i of every array describes glider i.
	/// Each array must hold at least Glider_TotalCount entries, or the loop throws
	/// IndexOutOfRangeException; any extra entries are ignored. Calling Create again appends a
	/// second set of 35 entries that repeat idx 0 to 34.
	/// </summary>
	public void Create()	{
		string[] name = {	"Glider",					"Glider2",					"Pink",						"Swing",						"Super Jet", 		"Canard",				"Canard2",			"Drangonfly",	 "Drill",		 "X Guardian",		 "UAV",			  "R-47",			"K-15K",		  "U-22",			"C-20",			 "Rafale",			"Toucan",			"Parrot", 			"Yellow Bird",		"Eagle",		   "Red Bird",		  "Chicken",		  "Penguin",		   "Bat", 			 "Flying Fish", "Stealth",			  "Shuttle", 		  "Airplane",	   "Shield",		"Four Wings",		 "Enterprise",			"Messerschmitt",		 "Biplane",				"Dragonfly",		"Black Dragon"
						};

		// As a worked row, index 8 is "Drill", with price 2, PRICE_TYPE.ADS, and speed and weight
		// of 0.8.
		int[] price = {
						0,							200,						200,						200,							200,				200,					200,				200,			 2,				 2,					 5,				 400,				400,			  5,				400,			5,				 5,					400,				400,				5,					400,			   5,				 400,				400,				400,				0,			 0,					 0,					 10,				 10,				10,					800,					 800,				  800,					 20
						};
		
		GameConsts.PRICE_TYPE[] price_type = {
						GameConsts.PRICE_TYPE.DEFAULT,				GameConsts.PRICE_TYPE.DIAMON,				GameConsts.PRICE_TYPE.DIAMON,				GameConsts.PRICE_TYPE.DIAMON,					GameConsts.PRICE_TYPE.DIAMON, 		GameConsts.PRICE_TYPE.DIAMON,			GameConsts.PRICE_TYPE.DIAMON, 		GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.ADS, 		GameConsts.PRICE_TYPE.ADS,	GameConsts.PRICE_TYPE.ADS,	GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.ADS,	GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.ADS,		GameConsts.PRICE_TYPE.ADS,		GameConsts.PRICE_TYPE.DIAMON,		GameConsts.PRICE_TYPE.DIAMON,		GameConsts.PRICE_TYPE.ADS,	GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.ADS,		GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.DIAMON,	GameConsts.PRICE_TYPE.STAR,	GameConsts.PRICE_TYPE.SHARE,	GameConsts.PRICE_TYPE.NO_ADS,	GameConsts.PRICE_TYPE.ADS,		GameConsts.PRICE_TYPE.ADS,		GameConsts.PRICE_TYPE.ADS,		GameConsts.PRICE_TYPE.DIAMON,		GameConsts.PRICE_TYPE.DIAMON,			  GameConsts.PRICE_TYPE.DIAMON,			GameConsts.PRICE_TYPE.ADS
						};

		// Speed and weight hold the same value for every glider, and neither array is sorted by
		// index (index 10 is 1.3, index 11 is 1.1).
		double[] speed = {
						0.0,						0.1,						0.4,						0.3,							0.5, 				0.6,					0.2, 				0.7,			0.8, 			0.9,				1.3,		  1.1,				1.2,			1.5,			1.0,			 1.4,				2.2,				1.9, 				1.6,				2.4,			   1.7,				 2.3,				2.1,				1.8,				2.0,		 2.5,			 	 2.6,				 2.7,				2.8,				2.9,					 3.0,				  3.2,					 3.3,					3.1,					   3.4
						};

		double[] weight = {
						0.0,						0.1,						0.4,						0.3,							0.5, 				0.6,					0.2, 				0.7,			0.8, 			0.9,				1.3,		  1.1,				1.2,			1.5,			1.0,			 1.4,				2.2,				1.9, 				1.6,				2.4,			   1.7,				 2.3,				2.1,				1.8,				2.0,		 2.5,			 	 2.6,				 2.7,				2.8,				2.9,					 3.0,				  3.2,					 3.3,					3.1,					   3.4
						};

		
		for (int ix = 0; ix < GameConsts.Glider_TotalCount; ++ix)	{
			GliderInfo info = new GliderInfo();
			info.idx = ix;
			info.name = name [ix];
			info.price = price [ix];
			info.price_type = price_type [ix];
			info.speed = speed [ix];
			info.weight = weight [ix];
			
			list.Add (info);
		}
	}
}
