/*
 * An enemy ship that drifts sideways, fires at random intervals and loses hit points to bullets or
 * taps, with the loss shown on its health bar. Start sets its heading, speed and health, then
 * launches a fireball coroutine that keeps restarting itself, and FixedUpdate moves the ship. On
 * the last hit it drops an item through SpawnObj and runs PlayerController's AlienShipDestroyed
 * coroutine. A splash ship keeps its inspector speed and leftward heading, never fires, and dies
 * to one click without a drop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AlienShipScript : MonoBehaviour
{
    public float shipSpeed;

    private Vector3 direction = Vector3.left;

    private int hitPoints;
    public bool isSplash;

    private int generateNum;

    public float timeVal;

    public GameObject fireball;

    public GameObject explosionAnimation;

    public GameObject hpPanel;

    public Image healthbar;

    /// <summary>
    /// Points to the most recently started ship, because each Start overwrites it.
    /// </summary>
    public static AlienShipScript alienship;

    // Start is called before the first frame update
    void Start()
    {
        alienship = this;
        timeVal = 1.0f;

        hitPoints = 3;

        if (isSplash == true)
        {
            hitPoints = 1;
            // Splash ships stop here, so they skip the heading, speed and fireball setup below.
            return;
        }

        // Ships that spawn left of the origin head right, so every ship crosses the screen.
        if (transform.position.x < 0)
        {
            direction = Vector3.right;
        }
        if (PlayerController.pcInstance.gameMode == 0)
        {
            hpPanel.SetActive(false);
        }

        shipSpeed = Random.Range(1.5f, 4.0f);
        StartCoroutine(SpawnFireballs());
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step, and 0 is Space.World, so the
        // ship moves along world axes.
        transform.Translate(direction * shipSpeed * Time.deltaTime, 0);
        // This is global: every live ship writes its own timeVal into Time.timeScale on each fixed
        // step.
        Time.timeScale = timeVal;
    }

    IEnumerator SpawnFireballs()
    {
        if (PlayerController.pcInstance.gameMode == 0)
        {
            yield break;
        }
        yield return new WaitForSeconds(Random.Range(0.6f, 3f));

        Instantiate(fireball, new Vector3(transform.position.x - 0.8f, transform.position.y, 0), Quaternion.identity);
        

        // Each run starts a fresh copy of itself instead of looping, and the chain ends when the
        // ship is destroyed, since its coroutines stop with it.
        StartCoroutine(SpawnFireballs());
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "collider_spaceship")
        {
            Destroy(this.gameObject);
        }

        // Unity adds "(Clone)" to the names of instantiated objects, so this test matches spawned
        // bullets by name.
        if (col.name == "bullet(Clone)")
        {
            GameObject expAnim = Instantiate(explosionAnimation);
            expAnim.transform.position = transform.position;
            this.hitPoints--;

            // The bar's width is the remaining health out of 3. For example, 2 hit points left
            // gives a width of 0.667.
            healthbar.rectTransform.localScale = new Vector3(hitPoints / 3f, 1, 1);

            if (hitPoints <= 0)
            {
                AudioManagerScript.audioScript.GetComponent<AudioSource>().PlayOneShot(AudioManagerScript.audioScript.gear, 1.0f);
                GameObject expAnim2 = Instantiate(explosionAnimation);
                expAnim2.transform.localScale = new Vector3(2, 2, 1);
                expAnim2.transform.position = transform.position;
                // Destroy takes effect at the end of the frame, so transform.position can still be
                // read for the drop below.
                Destroy(this.gameObject);

                // Integer Random.Range excludes its upper bound, so this gives 0 to 13, while the
                // click path gives 1 to 13.
                generateNum = Random.Range(0, 14);

                SpawnObj.soInstance.SpawnFromUFO(generateNum, transform.position);

                PlayerController.pcInstance.StartCoroutine("AlienShipDestroyed");
            }
        }
    }

    void OnMouseDown()
    {
        if (isSplash == true)
        {
            GameObject expAnim = Instantiate(explosionAnimation);
            expAnim.transform.position = transform.position;
            Destroy(this.gameObject);
            return;
        }

        // Clicks do nothing in game mode 3.
        if (PlayerController.pcInstance.gameMode == 3)
        {
            return;
        }

        GameObject expAnim2 = Instantiate(explosionAnimation);
        expAnim2.transform.position = transform.position;

        this.hitPoints--;
        healthbar.rectTransform.localScale = new Vector3(hitPoints / 3f, 1, 1);

        if (hitPoints <= 0)
        {
            GameObject expAnim3 = Instantiate(explosionAnimation);
            expAnim3.transform.localScale = new Vector3(2, 2, 1);
            expAnim3.transform.position = transform.position;

            Destroy(this.gameObject);

            generateNum = Random.Range(1, 14);

            if (PlayerController.pcInstance.gameMode != 0)
            {
                SpawnObj.soInstance.SpawnFromUFO(generateNum, transform.position);
            }

            if (isSplash == false && PlayerController.pcInstance.gameMode != 0)
            {
                PlayerController.pcInstance.StartCoroutine("AlienShipDestroyed");
            }
        }
    }
}
