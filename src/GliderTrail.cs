/*
 * Holds a mirrored pair of trails, one under right and one under left. Awake finds each
 * TrailRenderer, so SetShader and Clear only work after Awake. SetShader switches both materials
 * to an alpha-blended shader for a ghost, as GliderDummy requests, or to an additive one
 * otherwise. Clear wipes both trails at once.
 */
using UnityEngine;

public class GliderTrail : MonoBehaviour
{

    public Transform right;
    public Transform left;

    TrailRenderer rightRenderer;
    TrailRenderer leftRenderer;

    // Use this for initialization
    void Awake()
    {
        rightRenderer = right.GetComponentInChildren<TrailRenderer>();
        leftRenderer = left.GetComponentInChildren<TrailRenderer>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetShader(bool dummy)
    {
        if(dummy)
        {
            rightRenderer.material.shader = Shader.Find("Cartoon FX/Particles Alpha Blended Alpha8");
            leftRenderer.material.shader = Shader.Find("Cartoon FX/Particles Alpha Blended Alpha8");
        }
        else
        {
            rightRenderer.material.shader = Shader.Find("Cartoon FX/Particles Additive Alpha8");
            leftRenderer.material.shader = Shader.Find("Cartoon FX/Particles Additive Alpha8");
        }
    }

    public void Clear()
    {
        rightRenderer.Clear();
        leftRenderer.Clear();
    }
}
