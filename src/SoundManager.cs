/*
 * Plays background music and short sounds, following the saved bgm and sound settings. PlayBgm
 * picks a random clip and shows its title in a label. PlayDia plays one of several gem sources and
 * fades it out over its last second, and PlayWind plays the first effect source. Init must run
 * before PlayDia, since it creates the per-source fade slots and stops all sources.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour 
{
    public UILabel      bgmLabel;
    public AudioSource  bgmAudioSource;
    public AudioClip[]  bgmClip;

    public AudioSource[] getDiaAudioSource;
    public IEnumerator[] fadeOut;
    public AudioSource[] effectAudioSource;

    public string[] bgmName = new string[]{
        "Acoustic Breeze", "Memories", "Sad Day", "Tenderness", "Ukulele",
        "Sunny", "Piano Moment", "A Day To Remember"
    };

    private void Awake()
    {
    }

    void Start () 
    {
    }

    void Update () 
    {
    }

    public void Init()
    {
        // There is one fade slot per gem source, so PlayDia can cancel the fade that belongs to
        // its index.
        fadeOut = new IEnumerator[getDiaAudioSource.Length];
        for (int i = 0; i < getDiaAudioSource.Length; i++)
        {
            getDiaAudioSource[i].loop = false;
            getDiaAudioSource[i].Stop();
        }

        for (int i = 0; i < effectAudioSource.Length; i++)
        {
            effectAudioSource[i].loop = false;
            effectAudioSource[i].Stop();
        }
    }

    public void PlayBgm()
    {
        // Stopping first also clears the label, so nothing stays shown when music is turned off.
        StopBgm();
        if (!Singleton<WindIsComing>.Instance.Data.Save.bgm)
        {
            return;
        }
    
        // Range with int bounds excludes the max, so clipIdx indexes bgmClip; bgmName must have at
        // least as many entries as bgmClip.
        int clipIdx = Random.Range(0, bgmClip.Length);
        bgmAudioSource.clip = bgmClip[clipIdx];
        bgmAudioSource.loop = true;
        bgmAudioSource.Play();
        bgmLabel.text = string.Format("♪ {0}", bgmName[clipIdx]);

    }

    public void StopBgm()
    {
        bgmAudioSource.Stop();
        bgmLabel.text = string.Empty;
    }

    public void PlayDia(int idx)
    {
        // The source and its old fade stop even when sound is off; stopping the old fade keeps it
        // from lowering the new play's volume.
        getDiaAudioSource[idx].Stop();
        if (fadeOut[idx] != null)
            StopCoroutine(fadeOut[idx]);

        if (!Singleton<WindIsComing>.Instance.Data.Save.sound)
        {
            return;
        }
        getDiaAudioSource[idx].volume = 1f;
        getDiaAudioSource[idx].Play();

        fadeOut[idx] = CoFadeOut(getDiaAudioSource[idx]);
        StartCoroutine(fadeOut[idx]);
    }

    private IEnumerator CoFadeOut(AudioSource audioSource)
    {
        // Counts down from the clip length; below one second the volume equals the time left, so
        // 0.4 seconds left gives volume 0.4.
        float time = audioSource.clip.length;
        while(audioSource.isPlaying)
        {
            time -= Time.unscaledDeltaTime;
            if (time < 1f)
                audioSource.volume = time;
            yield return new WaitForEndOfFrame();
        }
        // Volume is restored once playback ends, so the source is back at full level.
        audioSource.volume = 1f;
    }

    public void PlayWind()
    {
        // Stopping first restarts the sound from the beginning, and leaves it silent when sound is
        // off.
        effectAudioSource[0].Stop();
        if (!Singleton<WindIsComing>.Instance.Data.Save.sound)
        {
            return;
        }
        effectAudioSource[0].volume = 1f;
        effectAudioSource[0].Play();
    }
}
