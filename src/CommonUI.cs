/*
 * Drives the shared gem HUD, which has a fill for collected gem pieces, a label for total gems and
 * a floating gain message. Awake puts everything into a hidden, zeroed state. GetDia and
 * GetDistanceDia set the message text and restart one shared coroutine. That coroutine holds the
 * message, slides and fades it, then calls Reset, which folds pieces into a gem and refreshes both
 * displays from saved data.
 */
using UnityEngine;
using System.Collections;

public class CommonUI : MonoBehaviour 
{
    public UISprite     smallDia;
    public Effects      smallDiaEffect;
    public UILabel      dia;

    public UIWidget     getDiaUIWiget;
    public GameObject   getDia;
    public UILabel      getDiaLabel;

    public IEnumerator  coGetDia;

	void Awake () 
    {
        Init();
    }

    void Start () 
    {
    }

    void Update () 
    {
    }

    private void Init()
    {
        smallDia.fillAmount     = 0f;
        dia.text                = "0";
        getDia.transform.localPosition = new Vector3(0f, -50f, 0f);
        getDiaLabel.text        = string.Empty;
        getDiaUIWiget.alpha     = 0f;
    }

    /// <summary>
    /// Only one full set of pieces is converted per call, so a larger surplus stays above the max
    /// until a later call.
    /// </summary>
    public void Reset()
    {
        // Ten pieces make one gem; the rest carry over, e.g. 12 pieces become one gem and 2.
        if (Singleton<WindIsComing>.Instance.Data.Save.dia_piece >= GameConsts.Game_MaxSmallDia)
        {
            Singleton<WindIsComing>.Instance.Data.Save.dia_piece -= GameConsts.Game_MaxSmallDia;
            Singleton<WindIsComing>.Instance.Data.SaveDia(1);
        }

        // The fill shows the leftover fraction: with a max of ten, 7 pieces give a fill of 0.7.
        Singleton<WindIsComing>.Instance.Scene.Common.smallDia.fillAmount = 
            Singleton<WindIsComing>.Instance.Data.Save.dia_piece / (float)GameConsts.Game_MaxSmallDia;

        // The "#,###" format turns zero into an empty string, so zero is written out in the else
        // branch; 1234567 shows as "1,234,567".
        if (Singleton<WindIsComing>.Instance.Data.Save.dia > 0)
        {
            Singleton<WindIsComing>.Instance.Scene.Common.dia.text = 
                string.Format("{0:#,###}", Singleton<WindIsComing>.Instance.Data.Save.dia);
        }
        else
        {
            Singleton<WindIsComing>.Instance.Scene.Common.dia.text = "0";
        }
    }

    public void GetDia(int dia)
    {
        getDiaUIWiget.alpha     = 1f;
        getDiaLabel.text        = "+ " + dia;

        // A new gain restarts the animation.
        if (coGetDia != null)
            StopCoroutine(coGetDia);

        coGetDia = CoGetDia();
        StartCoroutine(coGetDia);
    }

    public void GetDistanceDia(long distance, int dia)
    {
        getDiaUIWiget.alpha     = 1f;
        // The "#" format drops decimals, so a distance of 1234 with 3 gems shows "1234m + 3".
        getDiaLabel.text = distance.ToString("#") + "m + " + dia;

        if (coGetDia != null)
            StopCoroutine(coGetDia);

        coGetDia = CoGetDia();
        StartCoroutine(coGetDia);
    }

    IEnumerator CoGetDia()
    {
        float           elapsedTime     = 0f;
        Vector3         startingPos     = new Vector3(0f, -50f, 0f);
        Vector3         endPos          = new Vector3(0f, 0f, 0f);
        float           seconds         = 1.5f;

        // The message holds for 1.5 seconds of unscaled time, so this still advances while
        // Time.timeScale is 0.
        while (elapsedTime < seconds)
        {
            elapsedTime += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        seconds         = 0.5f;
        elapsedTime     = 0f;

        while (elapsedTime < seconds)
        {
            float ratio = (elapsedTime / seconds);
            // Each frame lerps from the current position rather than the start, so the slide eases
            // out toward the end point.
            getDia.transform.localPosition = Vector3.Lerp(
                getDia.transform.localPosition, endPos, ratio);
            getDiaUIWiget.alpha             = 1f - ratio;
            elapsedTime += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The displayed totals are refreshed only here, after the message has faded.
        Reset();

        getDia.transform.localPosition  = startingPos;
        getDiaUIWiget.alpha             = 0f;
    }
}
