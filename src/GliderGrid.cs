/*
 * Builds and drives the glider shop carousel, an NGUI scroll view centered by UICenterOnChild.
 * Init creates one slot per glider and loads each model from Resources by its index. Reset marks
 * the bought gliders and scrolls to the saved selection at the end of the frame. When a slot is
 * centered, OnCenter deselects the previous slot, selects the new one and records its idx as the
 * shop selection. Init must run before Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GliderGrid : MonoBehaviour
{
    UICenterOnChild uiCenterOnChild;
    /// <summary>
    /// The slot currently centered; OnCenter sends it back before selecting the next one.
    /// </summary>
    GliderSlot selectSlot = null;

    [SerializeField] public UIScrollView uiScrollView = null;
    [SerializeField] public GameObject gliderSlotPrefab = null;

    [HideInInspector] public List<GliderSlot> gliderSlots = null;


    void Awake()
    {

    }

    void Start()
    {

    }

    void Update() 
    {

    }

	void OnEnable()
	{

	}

	public void Init()
    {
        uiCenterOnChild = GetComponent<UICenterOnChild>();
        uiCenterOnChild.onCenter = OnCenter;
        uiCenterOnChild.onFinished = OnFinished;

        // glider slot
        gliderSlots = new List<GliderSlot>();
        gliderSlots.Clear();
        for (int i = 0; i < GameConsts.Glider_TotalCount; i++)
        {
            GameObject _obj = Instantiate<GameObject>(gliderSlotPrefab, transform);
            // Names are zero-padded to two digits, so index 3 becomes "GliderSlot_03".
            _obj.name = "GliderSlot_" + i.ToString("00");
            _obj.transform.localPosition = Vector3.zero;
            _obj.transform.localRotation = Quaternion.identity;
            _obj.transform.localScale = Vector3.one;
            _obj.SetActive(true);

            GliderSlot _slot = _obj.GetComponent<GliderSlot>();

            // A prefab must exist at this path for every index up to Glider_TotalCount - 1, for
            // example "Prefabs/Glider/glider_03".
            string _path = "Prefabs/Glider/glider_" + i.ToString("00");
            GameObject _glider = (GameObject)Instantiate(Resources.Load(_path, typeof(GameObject)));
            _glider.transform.parent = _slot.gliderPivot;
			_glider.transform.localPosition = Vector3.zero;
			_glider.transform.localRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
            _glider.transform.localScale = Vector3.one;
            _glider.layer = (int)GameConsts.LAYER.GLIDER_UI;

            // Only the root and the first MeshRenderer found get the layer; other children keep
            // their own.
            MeshRenderer _mr = _glider.GetComponentInChildren<MeshRenderer>();
            _mr.gameObject.layer = (int)GameConsts.LAYER.GLIDER_UI; 

            gliderSlots.Add(_slot);
        }
    }

    public void Reset()
    {
        // Glider list
        for (int i = 0; i < gliderSlots.Count; i++)
        {
            bool buy = false;
            // Linear search of the bought list for slot index i.
            for (int j = 0; j < Singleton<WindIsComing>.Instance.Data.Save.buy_glider.Count; j++)
            {
                if (i == Singleton<WindIsComing>.Instance.Data.Save.buy_glider[j])
                {
                    buy = true;
                    break;
                }
            }
            
            // DB.list is indexed by slot position, so it needs at least as many entries as there
            // are slots.
            gliderSlots[i].Set(Singleton<WindIsComing>.Instance.Data.DB.list[i], buy);
        }

        StartCoroutine(CoSelectGlider(Singleton<WindIsComing>.Instance.Data.Save.glider_idx));
    }

    IEnumerator CoSelectGlider(int idx)
    {
        // Defers the selection until after this frame has finished, so the slot positions have
        // been updated when they are read.
        yield return new WaitForEndOfFrame();

        SelectGlider(idx);
    }

    void OnCenter(GameObject obj) 
    {
        if (selectSlot != null)
        {
            selectSlot.GoBack();
        }

        selectSlot = obj.GetComponent<GliderSlot>();
        selectSlot.GoSelect();

        Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx = selectSlot.idx;
    }

    void OnFinished()
    {
    }

    public void SelectGlider(int idx)
    {
        // Springs the panel to the negative of the slot's local position so that the slot lands at
        // the panel origin. idx must be a valid index into gliderSlots.
        SpringPanel.Begin(uiScrollView.gameObject, 
                          -gliderSlots[idx].transform.localPosition,
                          3f);
        uiCenterOnChild.CenterOn(gliderSlots[idx].transform);    
    }
}
