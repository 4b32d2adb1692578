/*
 * Sets up the sky background each time Init runs. The panel gets depth -1, which draws it behind
 * higher-depth panels, and it and every time-effect sprite move to the SKY layer and start hidden.
 * The device's local hour then picks day or night. Day turns on sunshine, turns off start and
 * shows TimeEffects[0]; night does the reverse and shows TimeEffects[1]. The shown sprite gets a
 * random top and bottom gradient pair from the matching table, so each Init can give a different
 * sky.
 */
using UnityEngine;

public class SkyUI : MonoBehaviour
{
    /// <summary>
    /// Looked up in Init and stays null until Init runs.
    /// </summary>
    UIPanel uiPanel;

    public UISprite[] TimeEffects;
    public GameConsts.TIME_EFFECT timeEffect;

    /// <summary>
    /// Each of the 15 rows is one gradient pair: column 0 is the top color and column 1 the bottom,
    /// all fully opaque.
    /// </summary>
    Color32[,] day_color = new Color32[15 , 2] {
                                                { new Color32(70, 204, 196, 255), new Color32(142, 144, 200, 255) }, 
                                                { new Color32(45, 115, 173, 255), new Color32(75, 238, 206, 255) }, 
                                                { new Color32(97, 116, 159, 255), new Color32(231, 199, 186, 255) }, 
                                                { new Color32(85, 154, 168, 255), new Color32(245, 232, 198, 255) }, 
                                                { new Color32(142, 144, 200, 255), new Color32(231, 204, 196, 255) }, 
                                                { new Color32(115, 188, 138, 255), new Color32(241, 222, 165, 255) }, 
                                                { new Color32(224, 192, 113, 255), new Color32(238, 171, 170, 255) }, 
                                                { new Color32(190, 161, 123, 255), new Color32(174, 226, 222, 255) }, 
                                                { new Color32(192, 154, 121, 255), new Color32(223, 238, 163, 255) }, 
                                                { new Color32(238, 165, 166, 255), new Color32(110, 161, 178, 255) }, 
                                                { new Color32(197, 131, 146, 255), new Color32(243, 224, 171, 255) }, 
                                                { new Color32(79, 188, 188, 255), new Color32(238, 223, 154, 255) }, 
                                                { new Color32(115, 181, 183, 255), new Color32(236, 230, 197, 255) }, 
                                                { new Color32(168, 168, 168, 255), new Color32(248, 230, 198, 255) }, 
                                                { new Color32(80, 154, 204, 255), new Color32(241, 195, 185, 255) }
                                               };

    /// <summary>
    /// Same layout as day_color, used for night hours. Both tables must keep two columns, because
    /// Init derives the row count as Length / 2.
    /// </summary>
    Color32[,] night_color = new Color32[15, 2] {
                                                { new Color32(40, 99, 82, 255), new Color32(177, 183, 97, 255) }, 
                                                { new Color32(58, 81, 115, 255), new Color32(123, 86, 86, 255) }, 
                                                { new Color32(17, 173, 146, 255), new Color32(48, 99, 130, 255) }, 
                                                { new Color32(26, 109, 118, 255), new Color32(204, 176, 132, 255) }, 
                                                { new Color32(68, 69, 128, 255), new Color32(188, 118, 104, 255) }, 
                                                { new Color32(149, 72, 72, 255), new Color32(204, 184, 109, 255) }, 
                                                { new Color32(214, 116, 116, 255), new Color32(68, 117, 140, 255) }, 
                                                { new Color32(34, 51, 99, 255), new Color32(41, 147, 152, 255) }, 
                                                { new Color32(101, 63, 132, 255), new Color32(59, 122, 159, 255) }, 
                                                { new Color32(21, 160, 182, 255), new Color32(42, 68, 108, 255) }, 
                                                { new Color32(59, 61, 115, 255), new Color32(154, 89, 91, 255) }, 
                                                { new Color32(120, 58, 73, 255), new Color32(212, 158, 109, 255) }, 
                                                { new Color32(171, 167, 91, 255), new Color32(87, 168, 158, 255) }, 
                                                { new Color32(31, 101, 100, 255), new Color32(152, 190, 105, 255) }, 
                                                { new Color32(60, 60, 96, 255), new Color32(195, 167, 124, 255) }
                                               };

	void Awake()
    {
	}

	void Start()
    {
	}

	void Update()
    {
	}

    public void Init()
    {
        uiPanel = this.GetComponent<UIPanel>();

        uiPanel.depth = -1;
        gameObject.layer = (int)GameConsts.LAYER.SKY;
        // TimeEffects needs at least two entries, since index 0 is the day sprite and index 1 the
        // night sprite.
        for (int i = 0; i < TimeEffects.Length; i++)
        {
            TimeEffects[i].gameObject.layer = (int)GameConsts.LAYER.SKY;
            TimeEffects[i].gameObject.SetActive(false);
        }

	    int hour = System.DateTime.Now.Hour;
	    // Hours 6 through 17 of the local clock count as day, and 0 to 5 and 18 to 23 as night.
	    // For example, 17:59 is day and 18:00 is night.
	    if (hour > 5 && hour < 18)
	    {
	        Singleton<WindIsComing>.Instance.Scene.Effect.sunshine.SetActive(true);
	        Singleton<WindIsComing>.Instance.Scene.Effect.start.SetActive(false);
	        TimeEffects[0].gameObject.SetActive(true);
	        // Length counts every cell, 15 × 2 = 30, so Length / 2 is 15. The integer Random.Range
	        // excludes its max, so it returns a row from 0 to 14.
	        int random = Random.Range(0, day_color.Length / 2);
	        TimeEffects[0].gradientTop = day_color[random, 0];
	        TimeEffects[0].gradientBottom = day_color[random, 1];
	    }
        else
        {
            Singleton<WindIsComing>.Instance.Scene.Effect.sunshine.SetActive(false);
            Singleton<WindIsComing>.Instance.Scene.Effect.start.SetActive(true);
            TimeEffects[1].gameObject.SetActive(true);
            int random = Random.Range(0, night_color.Length / 2);
            TimeEffects[1].gradientTop = night_color[random, 0];
            TimeEffects[1].gradientBottom = night_color[random, 1];
        }
	}
}
