/*
 * Builds the scenery for one ground tile. Set loads a tree prefab and a shadow prefab from
 * Resources by the ground type's index and parents both under anchor at its origin; Show toggles
 * the whole anchor.
 */
using UnityEngine;

public class GroundBase : MonoBehaviour
{
    public GameObject anchor;

    /// <summary>
    /// Indexed by the GROUND_TYPE value. It needs one entry per enum member (15 here), or Set goes
    /// out of range.
    /// </summary>
    private string[] treePrefabsFilename = new string[] {
        "Prefabs/Ground/Bake_Tree_00",
        "Prefabs/Ground/Bake_Tree_01",
        "Prefabs/Ground/Bake_Tree_02",
        "Prefabs/Ground/Bake_Tree_03",
        "Prefabs/Ground/Bake_Tree_04",
        "Prefabs/Ground/Bake_Tree_05",
        "Prefabs/Ground/Bake_Tree_06",
        "Prefabs/Ground/Bake_Tree_07",
        "Prefabs/Ground/Bake_Tree_08",
        "Prefabs/Ground/Bake_Tree_09",
        "Prefabs/Ground/Bake_Tree_10",
        "Prefabs/Ground/Bake_Tree_11",
        "Prefabs/Ground/Bake_Tree_12",
        "Prefabs/Ground/Bake_Tree_13",
        "Prefabs/Ground/Bake_Tree_14",
    };

    /// <summary>
    /// Paired entry for entry with treePrefabsFilename, so several tree types share the same shadow
    /// prefab.
    /// </summary>
    private string[] shadowPrefabsFilename = new string[] {
        "Prefabs/Ground/Bake_Shadow_01",
        "Prefabs/Ground/Bake_Shadow_01",
        "Prefabs/Ground/Bake_Shadow_01",
        "Prefabs/Ground/Bake_Shadow_01",
        "Prefabs/Ground/Bake_Shadow_02",
        "Prefabs/Ground/Bake_Shadow_02",
        "Prefabs/Ground/Bake_Shadow_03",
        "Prefabs/Ground/Bake_Shadow_01",
        "Prefabs/Ground/Bake_Shadow_03",
        "Prefabs/Ground/Bake_Shadow_03",
        "Prefabs/Ground/Bake_Shadow_02",
        "Prefabs/Ground/Bake_Shadow_02",
        "Prefabs/Ground/Bake_Shadow_02",
        "Prefabs/Ground/Bake_Shadow_01",
        "Prefabs/Ground/Bake_Shadow_01",
    };

    public GroundBase()
    {
	}
	private void Awake()
    {
        Init();
	}
	private void Start()
    {
    }
	private void Update()
    {
    }
    private void Init()
    {

    }
	
    public void Set(GroundManager.GROUND_TYPE groundType)
    {
        // Example: TREE_06 gives 6, which loads "Prefabs/Ground/Bake_Tree_06" together with
        // "Prefabs/Ground/Bake_Shadow_03".
        int idx = (int)groundType;
        // Each call adds another tree and shadow; children from earlier calls stay under anchor.
        GameObject resTree = Resources.Load(treePrefabsFilename[idx], typeof(GameObject)) as GameObject;
        GameObject tree = Instantiate(resTree);
        // Assigning parent keeps the world pose, so the local values are set afterwards to put the
        // child exactly at the anchor.
        tree.transform.parent = anchor.transform;
        tree.transform.localPosition = Vector3.zero;
        tree.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        tree.transform.localScale = Vector3.one;

        GameObject resShadow = Resources.Load(shadowPrefabsFilename[idx], typeof(GameObject)) as GameObject;
        GameObject shadow = Instantiate(resShadow);
        shadow.transform.parent = anchor.transform;
        shadow.transform.localPosition = Vector3.zero;
        shadow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        shadow.transform.localScale = Vector3.one;
    }

    public void Show(bool show)
    {
        // Hiding anchor hides the tree and shadow together, while the tile object itself stays
        // active.
        anchor.SetActive(show);
    }
}
