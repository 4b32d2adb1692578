/*
 * Holds a gem prefab reference; its Start and Update are empty.
 */
using UnityEngine;

public class EffectUI : MonoBehaviour 
{
    public GameObject getDiaPrefab;

    void Start () 
    {
    }

    void Update () 
    {
    }
}
