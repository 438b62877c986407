/*
 * Rotates the object by rotationVector degrees each frame, so its speed follows the frame rate;
 * Start replaces any assigned cachedTransform with the object's own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateScript : MonoBehaviour
{
    #region Global Variables
    #region Transform variable
    public Transform cachedTransform;
    #endregion

    #region Vector3 variable
    public Vector3 rotationVector;
    #endregion
    #endregion

    #region make it Rotate
    void Start()
    {
        cachedTransform = transform;
    }

    void Update()
    {
        cachedTransform.Rotate(rotationVector);
    }
    #endregion
}
