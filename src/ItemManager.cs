/*
 * Spawns diamonds ahead of the glider and clears them behind it. During play, FixedUpdate adds a
 * diamond each time itemPivot passes another 10 units of z, and destroys diamonds more than 50
 * units behind the glider. RemoveDia handles pickups, while Reset and PositionReset clear or shift
 * the whole set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// The next 10-unit slot along itemPivot's z. At most one slot is used per FixedUpdate, so a
    /// pivot that jumps far ahead catches up one slot per step.
    /// </summary>
    int idx = 0;
    public GameObject diaPrefab;

    public Transform itemPivot;
    public GameObject dia;

    int count = 1;
    float itemWidth = 10;

    List<GameObject> itemDia = new List<GameObject>();

    public ItemManager()
    {
    }
	private void Awake()
    {
	}
	private void Start()
    {
	}
	private void Update()
    {
    }
    void FixedUpdate()
    {
        if(Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME)
        {
            // Example: pivot z 35 with idx 3 gives 35 - 30 > 0, so a slot is filled and idx
            // becomes 4.
            if (itemPivot.position.z - (idx * itemWidth) > 0)
            {
                if (Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z > 10 && Singleton<WindIsComing>.Instance.gameState == GameConsts.GAME_STATE.PLAY)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // x is between -5 and 5, y within 10 of the pivot, and z is the pivot's z.
                        Vector3 pos = new Vector3(UnityEngine.Random.Range(-5f, 5f), itemPivot.position.y + UnityEngine.Random.Range(-10f, 10f), itemPivot.position.z);

                        GameObject obj = Instantiate(diaPrefab, pos, Quaternion.identity, dia.transform);
                        obj.name = obj.name + idx.ToString();
                        itemDia.Add(obj);
                    }
                }
                // Advances even when nothing spawns, so slots passed before the glider reaches z
                // 10, or outside PLAY, stay empty.
                idx++;
            }

            int removedCount = 0;
            for (int i = 0; i < itemDia.Count; i++)
            {
                GameObject item = itemDia[i - removedCount];

                if (item != null)
                {
                    if (item.transform.position.z < Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z - 50)
                    {
                        itemDia.Remove(item);
                        Destroy(item);
                        removedCount++;
                    }
                }
            }
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
    public void Init()
    {
    }

    public void Reset()
    {
        idx = 0;

        for(int i=0; i<itemDia.Count; i++)
        {
            Destroy(itemDia[i]);
        }

        itemDia.Clear();
    }

    public void RemoveDia(GameObject dia)
    {
        itemDia.Remove(dia);
        Destroy(dia);
        Singleton<WindIsComing>.Instance.Scene.Game.AddSmallDia();
        // The int form of Range picks a sound index from 0 to 7.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(UnityEngine.Random.Range(0, 8));
    }

    public void PositionInit()
    {
    }

    public void PositionReset(float distance)
    {
        idx = 0;

        for(int i=0; i< itemDia.Count; i++)
        {
            itemDia[i].transform.position -= new Vector3(0, 0, distance);
        }
    }
}
