/*
 * Spawns an alien ship after a random wait at a random side and height, then starts over,
 * repeating while the object lives. The player controller's game mode picks the ship: mode 1 uses
 * the second prefab, mode 2 the first, and modes 0 and 3 pick one of three at random.
 */
using UnityEngine;
using System.Collections;

public class SpawnAdds : MonoBehaviour {
    public float delay1 = 5f;
    public float delay2 = 10f;

    public GameObject alienSpaceship, alienSpaceship2, alienSpaceship3;
    private GameObject temp;

    private static int randomNum;
    private int instPosX;
    private float instPosY;

    public static SpawnAdds spawnAddsInst;

    public void Start()
    {
        spawnAddsInst = this;
        // Clamping keeps each wait at least 0.1 seconds even if the inspector values are lowered.
        if (delay1 < 0.10f) { delay1 = 0.10f; }
        if (delay2 < 0.20f) { delay2 = 0.20f; }

        StartCoroutine(spawnShip(delay1, delay2));
    }

    IEnumerator spawnShip(float delay1, float delay2)
    {
        // The wait is a random scaled time between the two delays, 5 to 10 seconds by default.
        yield return new WaitForSeconds(Random.Range(delay1, delay2));

        //instantiate
        //x pos either -5 or 5
        if (Random.Range(0, 2) == 0)
        {
            // Integer Random.Range(0, 2) gives 0 or 1, so each side is equally likely.
            instPosX = -5;
        }
        else
        {
            instPosX = 5;
        }

        //y pos between 0 to 2.5
        instPosY = Random.Range(0, 2.5f);

        //choose the correct alienSpaceship
        if (PlayerController.pcInstance.gameMode == 0)
        {
            //0 --> none(during gameover)
            randomNum = Random.Range(1, 4);
            // Integer Random.Range(1, 4) gives 1, 2 or 3.
            if (randomNum == 1)
            {
                temp = alienSpaceship;
            }
            else if (randomNum == 2)
            {
                temp = alienSpaceship2;
            }
            else if (randomNum == 3)
            {
                temp = alienSpaceship3;
            }
            else
            {
                Debug.Log("Invalid rand num @ SpawnAdds script: " + randomNum);
            }
        }
        else if (PlayerController.pcInstance.gameMode == 1)
        {
            //1 --> endless
            temp = alienSpaceship2;
        }
        else if (PlayerController.pcInstance.gameMode == 2)
        {
            //2 --> autoAddMode
            temp = alienSpaceship;
        }
        else if (PlayerController.pcInstance.gameMode == 3)
        {
            //3 --> endless
            randomNum = Random.Range(1, 4);
            if (randomNum == 1)
            {
                temp = alienSpaceship;
            }
            else if (randomNum == 2)
            {
                temp = alienSpaceship2;
            }
            else if (randomNum == 3)
            {
                temp = alienSpaceship3;
            }
            else
            {
                Debug.Log("Invalid rand num @ SpawnAdds script: " + randomNum);
            }
        }
        else
        {
            // For an unknown mode temp keeps whichever ship was set last.
            Debug.Log("Invalid gamemode found @ SpawnAdds script: " + PlayerController.pcInstance.gameMode);
        }

        //instantiate
        Instantiate(temp, new Vector3(instPosX, instPosY, 0), Quaternion.identity);
        // Calling Start again re-registers the instance, re-clamps the delays and starts a new
        // coroutine, which repeats the spawning.
        Start();
        
       
    }
}
