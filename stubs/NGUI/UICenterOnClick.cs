// Stand-in for NGUI's UICenterOnClick: centres a scroll view on the clicked child (the game only
// holds a reference).
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
}
