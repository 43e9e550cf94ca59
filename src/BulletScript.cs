/*
 * A player bullet that flies straight up at 10 units per second and plays a shot sound when it is
 * created. It takes its sprite, scale and collider size from the saved ship choice. It is
 * destroyed on touching any trigger except the catcher, objects tagged GunModeNumbers and objects
 * tagged bosscollider.
 */
using UnityEngine;

//cannoner fires up only
public class BulletScript : MonoBehaviour
{
    /// <summary>
    /// Each new bullet overwrites this, so it refers to the latest bullet.
    /// </summary>
    public static BulletScript bulletScriptInstance;

    public float speed;
    public int num;
    public string symbol;
    public bool gunMode;

    public Sprite design1;
    public Sprite design2;
    public Sprite design3;

    public void Start()
    {
        bulletScriptInstance = this;

        AudioManagerScript.audioScript.GetComponent<AudioSource>().PlayOneShot(AudioManagerScript.audioScript.pew, 0.5f);
        speed = 10f;
        BoxCollider2D bc = gameObject.GetComponent<BoxCollider2D>();
        // The ship choice defaults to 1. Values other than 1 to 3 keep the prefab's sprite, scale
        // and collider.
        int activeShip = PlayerPrefs.GetInt("currentship", 1);
        if (activeShip == 1)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = design1;
            bc.size = new Vector3(2.5f, 2.5f, 0);
        }
        else if (activeShip == 2)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = design2;
            gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 0);
            bc.size = new Vector3(1f, 1f, 0);
        }
        else if (activeShip == 3)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = design3;
            gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 0);
            bc.size = new Vector3(1f, 1f, 0);
        }
    }

    private void FixedUpdate()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime, 0);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "catcher")
        {
            return;
        }
        if (col.gameObject.tag == "GunModeNumbers")
        {
            return;
        }

        if(col.gameObject.tag == "bosscollider")
        {
            return;
        }
        
        Destroy(this.gameObject);
    }
}
