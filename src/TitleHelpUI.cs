/*
 * Closes the help screen on any touch or key press, playing the DIA_1 sound. In MENU state it
 * starts play, and in SETTING state it opens settings. In any other title state the sound plays
 * but the screen stays.
 */
using UnityEngine;

public class TitleHelpUI : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        if (Input.touchCount > 0 || Input.anyKeyDown)
        {
            Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);
            
            if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.MENU)
            {
                gameObject.SetActive(false);
                Singleton<WindIsComing>.Instance.Scene.GoPlay();
            }
            else if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SETTING)
            {
                gameObject.SetActive(false);
                Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
            }
        }
    }
}
