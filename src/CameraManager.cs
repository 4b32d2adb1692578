/*
 * Holds the world, UI and glider camera references for other components.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Camera           worldCamera;
    public Camera           uiCamera;
    public GliderCamera     glierCamera;
}
