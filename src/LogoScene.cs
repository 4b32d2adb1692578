/*
 * Loads the WindIsComing scene in the background with activation held back, while a coroutine
 * shows a smoothed LOADING percentage. The shown progress eases toward the real progress, which
 * stops at 0.9 while activation is held. It then eases on to 100% before the scene is allowed to
 * activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour
{
    public bool logoSceneNext;
    private float progress = 0;

    public UILabel loading;

    public LogoScene()
    {
    }
	private void Awake()
    {
        Init();
    }
    private void Start()
    {
        Reset();
    }
    private void Update()
    {
    }
    private void LateUpdate()
    {
    }
    private void FixedUpdate()
    {
    }
    private void Init()
    {
        logoSceneNext = true;
    }

    private void Reset()
    {
        AsyncOperation op = SceneManager.LoadSceneAsync("WindIsComing");
        StartCoroutine(CoLoadScene(op));

        NextScene();
    }

    private void NextScene()
    {
        logoSceneNext = true;
    }

    IEnumerator CoLoadScene(AsyncOperation op)
    {
        //씬 로드를 막기
        op.allowSceneActivation = false;
        progress = 0;
        float timer = 0;
        //씬 로딩이 90% 완료될 때까지 반복
        while (op.progress < 0.9f)
        {
            yield return null;
            timer += Time.deltaTime;
            // Lerp clamps t to 1, so once timer reaches 1 progress equals its target exactly.
            // Resetting timer then restarts the easing toward the next target.
            progress = Mathf.Lerp(progress, op.progress, timer);

            float percent = progress * 100;
            loading.text = "LOADING " + percent.ToString("0") + "%";
            if (progress >= op.progress)
            {
                timer = 0;
            }
        }

        //로딩이 90% 완료된 상태에서 100% 로딩으로 수를 늘려주기
        while (progress != 1)
        {
            yield return null;
            timer += Time.deltaTime;
            // The exact comparison with 1 can end the loop because Lerp returns exactly 1 once
            // timer reaches 1.
            progress = Mathf.Lerp(progress, 1f, timer);
            float percent = progress * 100;
            loading.text = "LOADING " + percent.ToString("0") + "%";
        }
        Debug.LogError("SceneLoadEnd");
        op.allowSceneActivation = true;

        while (!op.isDone)
        {
            yield return null;
        }
    }
}
