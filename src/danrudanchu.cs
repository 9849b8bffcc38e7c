/*
 * Fades the sprite and its children in over two seconds and out over two more, then shows UI.
 * After six seconds any listed key or a click loads build scene 1. After ten seconds the scene
 * loads without input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class danrudanchu : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public float speed;
    public float sped;
    public bool updown;
    public GameObject UI;
    void Start()
    {
        spriteRenderer=GetComponent<SpriteRenderer>();
        spriteRenderer.material.color = new Color(1, 1, 1, 0);
        UI.SetActive(false);
    }
    void Update()
    {
        speed = speed + Time.deltaTime;
        if (!updown)
        {
            if (sped<1f)
            {
                // Dividing by 2 makes each half of the fade last two seconds.
                sped = sped + Time.deltaTime / 2;
            }
            else
            {
                updown = true;
            }

        }
        else
        {
            if (sped>0f)
            {
                sped = sped - Time.deltaTime / 2;
            }
            else
            {
                UI.SetActive(true);
            }
        }
        if (speed>10f)
        {
            SceneManager.LoadScene(1);
        }
        if (speed > 6f)
        {
            // Keys count while held, not only on their first press, but the mouse button only
            // counts when first pressed.
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Escape) || Input.GetMouseButtonDown(0))
            {
                SceneManager.LoadScene(1);
            }
        }
        Renderer[] allRenderers = gameObject.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer renderer in allRenderers)
        {
            // Each renderer's object, including this one, needs a SpriteRenderer for this line.
            renderer.gameObject.GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, sped);
        }
        spriteRenderer.material.color = new Color(1, 1, 1, sped);
    }
}
