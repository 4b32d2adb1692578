using UnityEngine;

/// <summary>
/// Holds the failed-ad popup and keeps it closed whenever this holder is set up, reset or disabled,
/// so a stale popup never reappears.
/// </summary>
public class GamePopupUI : MonoBehaviour
{
	public AdsFailPopup		adsFailPopup;

	private void Awake()
	{
		this.Init();
	}
	
	// Use this for initialization
	private void Start()
	{
		
	}

	private void OnEnable()
	{

	}

	private void OnDisable()
	{
		adsFailPopup.gameObject.SetActive( false );
	}

	// Update is called once per frame
	private void Update()
	{

	}

	private void Init()
	{
		adsFailPopup.gameObject.SetActive( false );
	}
	
	public void Reset()
	{
		adsFailPopup.gameObject.SetActive( false );
	}
}
