using UnityEngine;
using UnityEngine.UI;

// Button Class
public class EffectButton : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}
}
