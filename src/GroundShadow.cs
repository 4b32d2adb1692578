/*
 * On start, sets this shadow material to fully transparent black and its _ShadowIntensity by the
 * local clock hour: 0.1 from 6:00 to 17:59, 0.3 otherwise.
 */
using System;
using UnityEngine;

public class GroundShadow : MonoBehaviour
{
    public Renderer renderer;
    public GroundShadow()
    {
    }
	private void Awake()
    {
	}
	private void Start()
    {
        int hour = DateTime.Now.Hour;

        if(hour > 5 && hour < 18)
        {
            renderer.material.color = new Color(0, 0, 0, 0);
            renderer.material.SetFloat("_ShadowIntensity", 0.1f);
        }
        else
        {
            renderer.material.color = new Color(0, 0, 0, 0);
            renderer.material.SetFloat("_ShadowIntensity", 0.3f);
        }
    }

	private void Update()
    {
	}
}
