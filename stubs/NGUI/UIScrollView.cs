// Stand-in for NGUI's UIScrollView: the scrolled panel that SpringPanel moves.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
