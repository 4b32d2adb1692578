using UnityEngine;

/// <summary>
/// Profile of the current player. It starts as a guest until replaced.
/// </summary>
public class UserData	{

	public bool Guest;

	public string UserName;

	public string UserID;

	public Texture2D ProfilePic;


	/// <summary>
	/// The guest values are identical for every new instance.
	/// </summary>
	public UserData()	{
		Guest = true;
		UserName = "Guest";
		UserID = "Guest";
		/* Assign default picture for guestUser */
		ProfilePic = null;
	}

	// Use this for initialization
	void Start() {

	}


	// Update is called once per frame
	void Update() {

	}
}
