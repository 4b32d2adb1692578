// Stand-in for NGUI's TweenScale: a scale tween that the game only switches on and off.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
}
