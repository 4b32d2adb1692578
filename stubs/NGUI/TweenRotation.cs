// Stand-in for NGUI's TweenRotation: a rotation tween that the game only switches on and off.
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
}
