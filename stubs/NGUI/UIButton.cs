// Stand-in for NGUI's UIButton: marks an object as a clickable button (the click itself reaches
// the object as the OnClick message).
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
