using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GroundMeshBaker : MonoBehaviour
{

	public bool tree;
	public bool shadow;
	public GameObject plane;
	public GameObject treePrefab;
	public GameObject shadowPrefab;
	public GameObject left;
	public GameObject right;
	public Transform[] leftAnchor;
	public Transform[] rightAnchor;

	void OnEnable()
	{
		Debug.LogError ("OnEnable");
		Init ();
	}

	void Update()
	{
	}

	void OnGUI()
	{
	}
	void Init()
	{
		if (leftAnchor != null) {
			for (int i = 0; i < leftAnchor.Length; i++) {
				if (leftAnchor [i] == null)
					continue;
				NGUITools.DestroyChildren (leftAnchor [i]);
				if (tree) {
					GameObject obj = Instantiate (treePrefab);
					obj.transform.parent = leftAnchor [i].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localRotation = Quaternion.Euler (new Vector3 (-90, 0, 0));
					obj.transform.localScale = Vector3.one;
				}
				if (shadow) {
					GameObject obj = Instantiate (shadowPrefab);
					obj.transform.parent = leftAnchor [i].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localRotation = Quaternion.Euler (new Vector3 (-90, 0, 0));
					obj.transform.localScale = Vector3.one;
				}
			}
		}
		if (rightAnchor != null) {
			for (int i = 0; i < rightAnchor.Length; i++) {
				if (rightAnchor [i] == null)
					continue;
				NGUITools.DestroyChildren (rightAnchor [i]);
				if (tree) {
					GameObject obj = Instantiate (treePrefab);
					obj.transform.parent = rightAnchor [i].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localRotation = Quaternion.Euler (new Vector3 (-90, 0, 0));
					obj.transform.localScale = Vector3.one;
				}
				if (shadow) {
					GameObject obj = Instantiate (shadowPrefab);
					obj.transform.parent = rightAnchor [i].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localRotation = Quaternion.Euler (new Vector3 (-90, 0, 0));
					obj.transform.localScale = Vector3.one;
				}
			}
		}
	}
		

}
