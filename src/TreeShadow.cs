/*
 * On start, tints this tree shadow black with alpha 0.1 from 6:00 to 17:59 local time and 0.3
 * otherwise.
 */
using System;
using UnityEngine;

public class TreeShadow : MonoBehaviour
{
    public Renderer renderer;
    public TreeShadow()
    {
    }
	private void Awake()
    {
	}
	private void Start()
    {
        int hour = DateTime.Now.Hour;

        if (hour > 5 && hour < 18)
        {
            renderer.material.color = new Color(0, 0, 0, 0.1f);
        }
        else
        {
            renderer.material.color = new Color(0, 0, 0, 0.3f);
        }
    }

	private void Update()
    {
	}
}
