/*
 * Redraws three heart icons every frame from the stored MG4_HeartCount. Each heart covers two
 * points: heartSprites[0] at two, heartSprites[1] at one, and hidden at none. For example, a count
 * of 3 shows heart1 with [0], heart2 with [1] and heart3 hidden. heart3 is shown only at exactly 5
 * or 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_4_HeartManager : MonoBehaviour
{
    public MiniGame_4_Manager mg4m;

    public int heartCount;

    public Image heart1;
    public Image heart2;
    public Image heart3;

    public Sprite[] heartSprites;

    void Update()
    {
        heartCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG4_HeartCount");

        if (heartCount == 6)
        {
            heart3.gameObject.SetActive(true);
            heart3.sprite = heartSprites[0];
        }
        else if (heartCount == 5)
        {
            heart3.gameObject.SetActive(true);
            heart3.sprite = heartSprites[1];
        }
        else
        {
            heart3.gameObject.SetActive(false);
        }

        if (heartCount >= 4)
        {
            heart2.gameObject.SetActive(true);
            heart2.sprite = heartSprites[0];
        }
        else if (heartCount == 3)
        {
            heart2.gameObject.SetActive(true);
            heart2.sprite = heartSprites[1];
        }
        else
        {
            heart2.gameObject.SetActive(false);
        }

        if (heartCount >= 2)
        {
            heart1.gameObject.SetActive(true);
            heart1.sprite = heartSprites[0];
        }
        else if (heartCount == 1)
        {
            heart1.gameObject.SetActive(true);
            heart1.sprite = heartSprites[1];
        }
        else
        {
            heart1.gameObject.SetActive(false);
        }

        // Checked every frame. mg4m.isDied keeps Died from being called more than once.
        if (heartCount < 1 && mg4m.isDied == false)
        {
            mg4m.Died();
        }
    }
}
