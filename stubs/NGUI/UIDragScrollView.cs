// Stand-in for NGUI's UIDragScrollView: lets dragging a child move its scroll view (no drag input
// here; the game only holds a reference).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
