/*
 * Holds the title screen's ten popups and keeps at most one visible through its Go methods. Awake
 * and OnDisable both run Init, which only calls Reset, so every popup is hidden at startup and
 * whenever the holder is disabled. Each Go method hides all ten first, then activates its own
 * popup and calls that popup's Reset.
 */
using UnityEngine;

public class TitlePopupUI : MonoBehaviour
{
    public GameExitPopup gameExitPopup;
    public LoginFailPopup loginFailPopup;
    public DataLoadFailPopup dataLoadFailPopup;
    public PurchaseFailPopup purchaseFailPopup;
    public PurchaseSuccessPopup purchaseSuccessPopup;
    public PurchaseAlreadyPopup purchaseAlreadyPopup;
    public DataResetPopup dataResetPopup;
    public AdsFailPopup adsFailPopup;
    public RestoreSuccessPopup restoreSuccessPopup;
    public RestoreFailPopup restoreFailPopup;

    void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // OnEnable does nothing, so hiding here means re-enabling the holder never brings back an
        // earlier popup.
        Init();
    }

    void Update()
    {
    }

    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        // Lists all ten popups. A new popup must be added here too, or the Go methods could leave
        // it showing beside another.
        loginFailPopup.gameObject.SetActive(false);
        dataLoadFailPopup.gameObject.SetActive(false);
        gameExitPopup.gameObject.SetActive(false);
        purchaseFailPopup.gameObject.SetActive(false);
        purchaseSuccessPopup.gameObject.SetActive(false);
        purchaseAlreadyPopup.gameObject.SetActive(false);
        dataResetPopup.gameObject.SetActive(false);
        adsFailPopup.gameObject.SetActive(false);
        restoreSuccessPopup.gameObject.SetActive(false);
        restoreFailPopup.gameObject.SetActive(false);
    }

    public void GoLoginFailPopup()
    {
        // The holder's Reset comes first, so calling a Go method while another popup is open
        // replaces it rather than stacking.
        Reset();
        loginFailPopup.gameObject.SetActive(true);
        loginFailPopup.Reset();
    }

    public void GoDataLoadFailPopup()
    {
        Reset();

        dataLoadFailPopup.gameObject.SetActive(true);
        dataLoadFailPopup.Reset();
    }

    public void GoGameExitPopup()
    {
        Reset();
        gameExitPopup.gameObject.SetActive(true);
        gameExitPopup.Reset();
    }

    public void GoPurchaseFailPopup()
    {
        Reset();
        purchaseFailPopup.gameObject.SetActive(true);
        purchaseFailPopup.Reset();
    }

    public void GoPurchaseSuccessPopup()
    {
        Reset();
        purchaseSuccessPopup.gameObject.SetActive(true);
        purchaseSuccessPopup.Reset();
    }

    public void GoPurchaseAlreadyPopup()
    {
        Reset();
        purchaseAlreadyPopup.gameObject.SetActive(true);
        purchaseAlreadyPopup.Reset();
    }

    public void GoDataResetPopup()
    {
        Reset();
        dataResetPopup.gameObject.SetActive(true);
        dataResetPopup.Reset();
    }

    public void GoRestoreSuccessPopup()
    {
        Reset();
        restoreSuccessPopup.gameObject.SetActive(true);
        restoreSuccessPopup.Reset();
    }

    public void GoRestoreFailPopup()
    {
        Reset();
        restoreFailPopup.gameObject.SetActive(true);
        restoreFailPopup.Reset();
    }
}
