/*
 * Moves the object to one of the first five randomX x-positions when A is pressed, then lets it
 * fall at 5 units per second. canGo is a one-frame trigger, and canRun stays set so the fall never
 * stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomItemScript : MonoBehaviour
{
    #region Global variables
    #region Transform variable
    private Transform cachedTransform;
    #endregion
    #region float array variable
    public float[] randomX;
    #endregion
    #region bool variables
    private bool canGo;
    private bool canRun;
    #endregion
    #endregion

    #region Build functions
    void Start()
    {
        cachedTransform = transform;
    }

    void Update()
    {
        if (canGo)
        {
            canGo = false;
            // Range(0, 5) gives 0–4, so randomX needs at least five entries.
            int rand = Random.Range(0, 5);
            cachedTransform.position = new Vector3(randomX[rand], cachedTransform.position.y, cachedTransform.position.z);
            canRun = true;
        }

        if (canRun)
        {
            cachedTransform.position -= new Vector3(0, 5 * Time.deltaTime, 0);
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            canGo = true;
        }
    }

    void OnMouseDown()
    {
        print("Hi World How are You Baby?");
    }
    #endregion
}
