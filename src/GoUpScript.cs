/*
 * Floats a sprite up toward targetY while fading its color toward targetColor[0], then after one
 * second snaps it back to its starting height, sets targetColor[1] and hides it. GoUp starts the
 * effect; Start must already have run to record firstY and cache the components.
 */
using UnityEngine;

public class GoUpScript : MonoBehaviour {

    public Transform targetY;
    public Color[] targetColor;
    public float goSpeed;
    private SpriteRenderer cachedSpriteRenderer;
    private Transform cachedTransform;
    private float firstY;
    public bool canGoUp;
	// Use this for initialization
	void Start () {
        cachedTransform = GetComponent<Transform>();
        cachedSpriteRenderer = GetComponent<SpriteRenderer>();
        firstY = cachedTransform.position.y;
    }
	
	// Update is called once per frame
	void Update () {
        if (canGoUp)
        {
            // Lerp by goSpeed * deltaTime closes a fixed share of the remaining gap each frame,
            // easing toward the target; the color fades twice as fast.
            cachedTransform.position = new Vector3(cachedTransform.position.x, Mathf.Lerp(cachedTransform.position.y, targetY.position.y, goSpeed*Time.deltaTime), cachedTransform.position.z);
            cachedSpriteRenderer.color = Color.Lerp(cachedSpriteRenderer.color, targetColor[0], goSpeed * 2 * Time.deltaTime);
        }
	}

    public void GoUp()
    {
        gameObject.SetActive(true);
        canGoUp = true;
        Invoke("GoNormal", 1f);
    }

    void GoNormal()
    {
        cachedTransform.position = new Vector3(cachedTransform.position.x, firstY, cachedTransform.position.z);
        cachedSpriteRenderer.color = targetColor[1];
        canGoUp = false;
        gameObject.SetActive(false);
    }
}
