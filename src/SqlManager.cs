/*
 * Calls SqlConnect once from Start, and writes any string passed to OnError to the Unity log.
 */
using UnityEngine;

public class SqlManager : MonoBehaviour
{
    public SqlManager()
    {
        
    }

	private void Start()
	{
		SqlConnect ();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	void OnError(string err)
    {
        Debug.Log (err);
    }

	private void SqlConnect()
	{
	}

}
