/*
 * Spawns a fixed pool of clouds from one prefab on the cloud layer and shows or hides them all
 * together.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudManager : MonoBehaviour
{
    public GameObject cloudPrefab;

    private List<CloudBase> clouds = new List<CloudBase>();

    public void Init()
    {
        // Builds Cloud_MaxCount clouds named with a two-digit index, such as Cloud_07, and passes
        // each one its index.
        for (int i = 0; i < GameConsts.Cloud_MaxCount; i++)
        {
            GameObject obj = Instantiate(cloudPrefab, transform);
            obj.name = "Cloud_" + i.ToString("00");
            obj.layer = (int)GameConsts.LAYER.CLOUND;

            CloudBase cloud = obj.GetComponent<CloudBase>();
            clouds.Add(cloud);
            cloud.Init(i);
        }
    }

    public void Show(bool show)
    {
        for (int i = 0; i < clouds.Count; i++)
        {
            clouds[i].Show(show);
        }
    }
}
