// Stand-in for NGUI's UICenterOnChild: centres a grid on one of its children and reports the child
// centred and the end of the move.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public SpringPanel.OnFinished onFinished;

    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        if (onCenter != null)
        {
            onCenter(target.gameObject);
        }
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
