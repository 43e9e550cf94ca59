/*
 * A boss that descends until it touches a trigger tagged bosscollider, then patrols left and right
 * between such triggers while attacking at random intervals. While the boss lives, the SpawnAdds
 * spawner is stopped. On defeat the spawner is restarted, the timer resumes and PlayerController
 * is notified. Its 150 hit points appear as three 50-point bars, green, yellow and red, and the
 * animator controller is swapped as health falls into each range. Fireballs are placed using the
 * catcher's x and the boss's height, and each one is recorded so destroyAll can clear them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossScript : MonoBehaviour
{
    public bool movingDown = true;
    public bool movingLeft;
    public bool movingRight;

    private int hitPoints;

    public GameObject explosion;

    public Image healthbarRed;
    public Image healthbarYellow;
    public Image healthbarGreen;

    private GameObject catcher;
    /// <summary>
    /// Counts the hits left in the bar that is currently shrinking, from 50 down to 0, and is reset
    /// to 50 whenever a bar empties.
    /// </summary>
    private int currentbar = 50;

    public RuntimeAnimatorController yellow;
    public RuntimeAnimatorController red;

    private List<GameObject> _list;

    public GameObject fireball;

    public static BossScript bossscript;

    // Start is called before the first frame update
    void Start()
    {
        bossscript = this;
        _list = new List<GameObject>();

        hitPoints = 150;
        // Looked up by name once; every fireball's x position is taken from this object.
        catcher = GameObject.Find("catcher");
        
        // Halts add spawning for the boss fight. The defeat branch calls the spawner's Start to
        // resume it.
        SpawnAdds.spawnAddsInst.StopAllCoroutines();
    }
    private void FixedUpdate()
    {
        if (movingDown == true)
        {
            transform.Translate(Vector3.down * 1 * Time.deltaTime, 0);
        }

        else if (movingLeft == true)
        {
            transform.Translate(Vector3.left * 1 * Time.deltaTime, 0);
        }

        else if (movingRight == true)
        {
            transform.Translate(Vector3.right * 1 * Time.deltaTime, 0);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The first bosscollider contact ends the descent and begins the attacks. Later contacts
        // reverse the patrol direction.
        if (col.gameObject.tag == "bosscollider")
        {
            if (movingDown == true)
            {
                movingDown = false;
                movingLeft = true;

                StartAttack();
                Timer.timerInstance.countdown.text = "Boss Round";

            }

            else if (movingLeft == true)
            {
                movingLeft = false;
                movingRight = true;
            }

            else if (movingRight == true)
            {
                movingRight = false;
                movingLeft = true;
            }
        }

        else if (col.name == "bullet(Clone)")
        {
            // Bullets do no damage during the descent.
            if (movingDown == true)
            {
                return;
            }

            // This is checked before the decrement, so the 151st hit is the one that triggers
            // defeat.
            if (hitPoints == 0)
            {
                SpawnAdds.spawnAddsInst.Start();
                Timer.timerInstance.timePaused = false;
                PlayerController.pcInstance.StartCoroutine("timeUp");

                GameObject exp = Instantiate(explosion);
                exp.transform.position = transform.position;
                exp.transform.localScale = new Vector3(3,3,0);

                PlayerController.pcInstance.AlienShipDestroyed();
                Destroy(this.gameObject);
            }
            hitPoints--;
            currentbar--;
            // Trace: the first hit leaves 149 hit points and currentbar at 49, so green shrinks to
            // 0.98. At 100 hit points green reaches 0 and currentbar resets, so hit 51 sets yellow
            // to 0.98.
            float val = (currentbar / 50f);

            if (hitPoints >= 100)
            {
                healthbarGreen.rectTransform.localScale = new Vector3(val, 1, 1);
            }
            else if (hitPoints >= 50 && hitPoints < 100)
            {
                healthbarYellow.rectTransform.localScale = new Vector3(val, 1, 1);
                // The controller is swapped only while the green controller is still active.
                if(GetComponent<Animator>().runtimeAnimatorController.name == "BossGreenHP")
                {
                    GetComponent<Animator>().runtimeAnimatorController =yellow; 
                }
            }
            else if (hitPoints < 50)
            {
                healthbarRed.rectTransform.localScale = new Vector3(val, 1, 1);
                if(GetComponent<Animator>().runtimeAnimatorController.name == "BossYellowHP")
                {
                    GetComponent<Animator>().runtimeAnimatorController =red; 
                }
            }

            if (currentbar == 0)
            {
                currentbar = 50;
            }
        }
        else if (col.gameObject.tag == "GunModeNumbers")
        {
            return;
        }
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
    
    private void BossAttacks()
    {

        // Timer's bosscount picks the pattern: 1 fires a three-shot spread, 2 fires a five-shot
        // burst, and any other value only logs.
        int count = Timer.timerInstance.bosscount;

        if(count == 1)
        {
            // The three shots sit 1.1, 0.6 and 0.1 units left of the catcher's x.
            _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - 1.1f, transform.position.y, 0), Quaternion.identity));
            _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - 0.6f, transform.position.y, 0), Quaternion.identity));
            _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - 0.1f, transform.position.y, 0), Quaternion.identity));
        }
        else if(count == 2)
        {
            StartCoroutine(MachineGunFireball());
        }
        else
        {
            Debug.Log("bosscount:"+count);
        }


    }
    
    private void StartAttack()
    {
        StartCoroutine(Attack());
    }

    IEnumerator Attack()
    {
        // Each cycle waits 1 to 4 seconds, attacks, then starts a new copy of itself, so attacks
        // continue until the boss's coroutines stop.
        yield return new WaitForSeconds(Random.Range(1f, 4f));
        BossAttacks();
        StartCoroutine(Attack());
    }

    /// <summary>
    /// Fires five fireballs at one spot, 0.1 seconds apart, so the burst spans 0.4 seconds.
    /// </summary>
    IEnumerator MachineGunFireball()
    {
        _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - .6f, transform.position.y + 0, 0), Quaternion.identity));
        yield return new WaitForSeconds(0.1f);
        _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - .6f, transform.position.y+0, 0), Quaternion.identity));
        yield return new WaitForSeconds(0.1f);
        _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - .6f, transform.position.y+0, 0), Quaternion.identity));
        yield return new WaitForSeconds(0.1f);
        _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - .6f, transform.position.y+0, 0), Quaternion.identity));
        yield return new WaitForSeconds(0.1f);
        _list.Add(Instantiate(fireball, new Vector3(catcher.transform.position.x - .6f, transform.position.y+0, 0), Quaternion.identity));
    }

    /// <summary>
    /// Destroys every fireball this boss has recorded in _list.
    /// </summary>
    public void destroyAll()
    {

        foreach(GameObject x in _list)
        {
            Destroy(x);
        }
    }
}
