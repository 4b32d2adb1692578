/*
 * Each frame, shows a distance marker and the game label at the same index only while the marker's
 * z is above 200, and hides both otherwise.
 */
using UnityEngine;

public class DistanceBase : MonoBehaviour
{
    public int idx;
    public GameObject anchor;
    public DistanceBase()
    {
    }
	private void Start()
    {
	}
	private void Update()
    {
        if(this.transform.position.z > 200f)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
	}

    public void Show(bool show)
    {
        anchor.SetActive(show);
        Singleton<WindIsComing>.Instance.Scene.Game.distancesLabel[idx].gameObject.SetActive(show);
    }
}
