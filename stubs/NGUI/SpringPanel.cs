// Stand-in for NGUI's SpringPanel: springs a panel's local position toward a target, in real time.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    private Vector3 target;
    private float strength;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>();
        if (spring == null)
        {
            spring = go.AddComponent<SpringPanel>();
        }
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
        return spring;
    }

    private void Update()
    {
        // Each frame closes part of the gap, more the stronger the spring; near the end it snaps.
        float step = 1f - Mathf.Exp(-strength * RealTime.deltaTime);
        Vector3 position = Vector3.Lerp(transform.localPosition, target, step);
        if ((position - target).magnitude < 0.001f)
        {
            position = target;
            enabled = false;
        }
        transform.localPosition = position;
    }
}
