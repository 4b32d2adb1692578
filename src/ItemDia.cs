/*
 * Lets a collectible diamond react when the glider touches it. Entering a trigger whose collider
 * is named "GliderCollider" plays a pickup effect at the diamond and passes it to
 * ItemManager.RemoveDia, which destroys it.
 */
using UnityEngine;

public class ItemDia : MonoBehaviour
{
    bool visible = false;

	private void Awake()
    {
        visible = false;
    }
	private void Start()
    {
    }
	private void Update()
    {
    }
    void OnBecameVisible()
    {
        visible = true;
    }
    void OnBecameInvisible()
    {
    }
    void OnCollisionEnter(Collision collision)
    {
    }

    void OnCollisionExit(Collision collisionInfo)
    {
    }

    void OnCollisionStay(Collision collisionInfo)
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "GliderCollider")
        {
            // The effect is created first because it is placed from this object's transform, which
            // RemoveDia then destroys.
            Singleton<WindIsComing>.Instance.Scene.Effect.CreateEffect(GameConsts.FX_EFFECT.GET_DIA, this.transform);
            Singleton<WindIsComing>.Instance.Scene.Item.RemoveDia(this.gameObject);
        }
    }
    void OnTriggerExit(Collider other)
    {
    }
    void OnTriggerStay(Collider other)
    {
    }
}
