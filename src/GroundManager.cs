/*
 * Keeps three ground tiles and a set of distance markers moving along with the glider. Init
 * creates the tiles 100 units apart from z -100, gives them one random tree type, places the
 * markers and hides everything; LateUpdate does nothing until then. Each LateUpdate moves tiles
 * that fall behind the glider to the front and, during play, moves the next marker ahead and
 * writes its label. PositionInit puts everything back at its start place, while PositionReset
 * shifts it back by a distance and restarts both counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundManager : MonoBehaviour
{
    public enum GROUND_TYPE
    {
        TREE_00,
        TREE_01,
        TREE_02,
        TREE_03,
        TREE_04,
        TREE_05,
        TREE_06,
        TREE_07,
        TREE_08,
        TREE_09,
        TREE_10,
        TREE_11,
        TREE_12,
        TREE_13,
        TREE_14,
    }

    /// <summary>
    /// Counts the 100-unit steps the glider has passed since the last Init or reset. The next move
    /// of tiles happens when the glider's z exceeds (idx + 1) * 100.
    /// </summary>
    public int idx;
    [SerializeField]
    private int distanceIdx = 0;
    private int count = 3;
    public GameObject grounds;
    public GROUND_TYPE groundType = GROUND_TYPE.TREE_00;
    public GameObject groundPrefab;
    public DistanceBase[] distances;
    public Transform[] distancesPivot;
    List<GroundBase> groundBase = null;
    bool init = false;

    public GroundManager()
    {
    }
	private void Awake()
    {
        grounds.transform.localPosition = new Vector3(0, 0, 0);
        grounds.transform.localRotation = Quaternion.identity;
    }
	private void Start()
    {
	}
	private void Update()
    {
    }
    private void LateUpdate()
    {
        GroundManagerUpdate();
    }
    private void FixedUpdate()
    {
    }

    private void GroundManagerUpdate()
    {
        if(!init)
        {
            return;
        }

        GliderBase glider = Singleton<WindIsComing>.Instance.Scene.Glider.glider;

        if(groundBase == null || glider == null)
        {
            return;
        }

        float y = glider.transform.position.y;
        float z = glider.transform.position.z;

        // Example: with tiles at -100, 0 and 100 and idx 0, once the glider's z reaches 101, t is
        // 1. The tiles at -100 and 0 each jump forward by 300, to 200 and 300, and idx becomes 1.
        if (z - ((idx + 1) * 100) > 0)
        {
            float t = glider.transform.position.z - 100;
            for (int i = 0; i < groundBase.Count; i++)
            {
                if (groundBase[i].transform.position.z < t)
                {
                    groundBase[i].transform.position += new Vector3(0, 0, 100 * groundBase.Count);
                }
            }

            idx++;
        }

        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME)
        {
            // Markers 0 and 1 follow the glider's height at x 5 every frame, so at least two
            // markers are needed here.
            distances[0].transform.position = new Vector3(5.0f, y, distances[0].transform.position.z);
            distances[1].transform.position = new Vector3(5.0f, y, distances[1].transform.position.z);

            if (z - (distanceIdx * GameConsts.Ground_DistanceLine) > 0)
            {
                distances[distanceIdx % distances.Length].transform.position = new Vector3(0, y, (distanceIdx + 1) * 100);
                // The number adds back the distance taken away by earlier position resets.
                // Example: with no resets and distanceIdx 2 the value is 300, shown as "300m" with
                // ▼ on the next line; 1500 would show as "1,500m".
                Singleton<WindIsComing>.Instance.Scene.Game.distancesLabel[distanceIdx % distances.Length].text = string.Format("{0:#,###m\n▼}", Singleton<WindIsComing>.Instance.Data.Glider.positionResetCount * GameConsts.PositionResetDistance + (distanceIdx + 1) * 100);

                distanceIdx++;
            }
        }
    }
    public void Init()
    {
        idx = 0;
        distanceIdx = 0;
        groundBase = new List<GroundBase>();
        // The int form of Range excludes 15, so any of the 15 tree types can be picked.
        groundType = (GroundManager.GROUND_TYPE)UnityEngine.Random.Range(0, 15);

        for (int i = 0; i < count; i++)
        {
            GameObject ground = Instantiate(groundPrefab, new Vector3(0, 0, -100 + (i * 100)), Quaternion.identity, grounds.transform);
            groundBase.Add(ground.GetComponent<GroundBase>());
        }

        for (int i = 0; i < groundBase.Count; i++)
        {
            groundBase[i].Set(groundType);
            groundBase[i].transform.position = new Vector3(0, 0, -100 + (i * 100));
            groundBase[i].transform.rotation = Quaternion.identity;
        }

        for (int i = 0; i < distances.Length; i++)
        {
           
            distances[i].transform.position = new Vector3(10.0f, 0, -100 + (i * 100));
        }

        init = true;
        // Starts hidden. Show and the position methods use groundBase, so they must not run before
        // Init.
        Show(false);
    }

    public void Reset()
    {
        PositionInit();
    }

    public void Show(bool show)
    {
        for (int i=0; i<groundBase.Count; i++)
        {
            groundBase[i].Show(show);
        }

        for(int i=0; i<distances.Length; i++)
        {
            distances[i].Show(show);
        }
    }

    public void PositionInit()
    {
        idx = 0;
        distanceIdx = 0;

        for (int i = 0; i < groundBase.Count; i++)
        {
            groundBase[i].transform.position = new Vector3(0, 0, -100 + (i * 100));
            groundBase[i].transform.rotation = Quaternion.identity;
        }
        for (int i = 0; i < distances.Length; i++)
        {
            distances[i].transform.position = new Vector3(10.0f, 0, -100 + (i * 100));
        }
    }
    public void PositionReset(float distance)
    {
        idx = 0;
        distanceIdx = 0;

        for (int i = 0; i < groundBase.Count; i++)
        {
            // Counters restart at 0 while the objects keep their shifted offsets, so the tile and
            // marker checks resume measured in the shifted coordinates.
            groundBase[i].transform.position -= new Vector3(0, 0, distance);
        }

        for (int i = 0; i < distances.Length; i++)
        {
            distances[i].transform.position -= new Vector3(0, 0, distance);
        }
    }
}
