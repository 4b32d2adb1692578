using UnityEngine;

public static class Util
{
    /// <summary>
    /// Turns camera toward target + anchor: at once when damping is 0, else a fraction of the way
    /// (fixed step * damping) each call.
    /// </summary>
    public static void LookAt(Transform target, Transform camera, Vector3 anchor, float damping)
    {
        Vector3 direction = (target.position + anchor) - camera.position;
        // A zero direction has no rotation to look along, so the camera keeps its own.
        if (direction == Vector3.zero)
        {
            return;
        }

        Quaternion rotation = Quaternion.LookRotation(direction);
        if (damping == 0f)
        {
            camera.rotation = rotation;
        }
        else
        {
            camera.rotation = Quaternion.Slerp(camera.rotation, rotation, Time.fixedDeltaTime * damping);
        }
    }
}
