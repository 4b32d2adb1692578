/*
 * Spawns cloud objects that drift backward along z past a glider and recycles them ahead of it.
 * Init places each cloud at z = idx × 100, sets its transparency from x and gives it a small
 * impulse, then starts a coroutine that respawns the cloud whenever it leaves a window around the
 * glider.
 */
using UnityEngine;
using System.Collections;

public class CloudBase : MonoBehaviour
{
	int idx = 0;
	Rigidbody rb;
	Transform ts;
	public GameObject anchor = null;
	public Renderer renderer = null;
	public float speed = 10;
	void Awake()
	{
		ts = transform;
	}
	void Start()
	{
	}
	void Update()
	{
	}

	void LateUpdate()
	{
	}
	private void Reset()
	{
		// The respawn goes 180 to 360 ahead of the glider along z.
		float rx = Random.Range(-80f, -120f);
		float ry = Random.Range(GameConsts.Glider_DefaultPosition.y * -2, GameConsts.Glider_DefaultPosition.y * 3);
		float rz = Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z + Random.Range(180f, 360f);

		transform.localPosition = new Vector3(rx, ry, rz);
		SetAlpha(rx);
		FlyForce();
	}

	public void Init(int _idx)
	{
		idx = _idx;
		rb = GetComponent<Rigidbody>();
		renderer = GetComponentInChildren<MeshRenderer>();
		float rx = Random.Range(-80f, -120f);
		float ry = Random.Range(GameConsts.Glider_DefaultPosition.y * -2, GameConsts.Glider_DefaultPosition.y * 3);
		float rz = (idx) * 100;
		ts.position = new Vector3(rx, ry, rz);
		ts.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
		SetAlpha(rx);
		FlyForce();
		StartCoroutine(CoPlay());
	}

	IEnumerator CoPlay()
	{
		while (true)
		{
			var gliderZ = Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z;
			// The window runs from 50 behind the glider to 360 ahead of it.
			if (ts.position.z < gliderZ - 50)
			{
				Reset();
			}
			else if (ts.position.z > gliderZ + 360)
			{
				Reset();
			}
			yield return new WaitForFixedUpdate();
		}
	}

	void SetAlpha(float x)
	{
		// An x of -100 gives an alpha of 0.4.
		float alpha = (x + 140) * 0.01f;
		if (alpha <= 0)
		{
			alpha = 0.1f;
		}
		renderer.material.color = new Color(1f, 1f, 1f, alpha);
	}

	public void Show(bool show)
	{
		anchor.SetActive(show);
	}

	void FlyForce()
	{
		// Clearing the motion first lets the impulse start from rest, and with zero drag the cloud
		// keeps that speed.
		rb.Sleep();
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.isKinematic = false;
		rb.useGravity = false;
		rb.drag = 0;
		float power = 20 * Random.Range(0.5f, 1.5f);
		rb.useGravity = false;
		rb.AddForce(-Vector3.forward * Random.Range(0.1f, 0.5f), ForceMode.Impulse);
	}

}
