/*
 * Spawns pooled objects of this GameObject's type in an endless timed loop. StartGame starts
 * AppearFish, which waits a delay, takes an object from ObjectPool under this transform, waits 1–3
 * s more and then restarts itself by name. StopGame halts the chain. Setting isTutorial makes the
 * next mine delay short, once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateFishControl : MonoBehaviour {
    
    ObjectPool instance;
    string objectType;
    bool tutoCheck;
	// Use this for initialization
	void Start () {
        // Read in Start, so StartGame must come later; before that objectType is null, no case
        // matches and the delay stays at 2 s.
        objectType = gameObject.name;
        instance = ObjectPool.getInstance();
	}

    void StartGame()
    {
        StartCoroutine("AppearFish");
    }

    public bool isTutorial
    {
        set { tutoCheck = value; }
    }

    IEnumerator AppearFish()
    {
        float randomTime = 2f;
        switch (objectType)
        {
            case "Fish":
                randomTime = Random.Range(1f, 2.5f);
                break;
            case "Mine":
                // Mine delays shrink as the game goes on: at 100 s the wait is 1–3 s, at 30 s it
                // is 9–13 s, and under 25 s it is 10–15 s.
                if (!tutoCheck)
                {
                    if (TempstaticMemory.currentTime > 120f)
                    {
                        randomTime = Random.Range(0.5f, 1.5f);
                    }
                    else if (TempstaticMemory.currentTime > 90f)
                    {
                        randomTime = Random.Range(1f, 3f);
                    }
                    else if (TempstaticMemory.currentTime > 70f)
                    {
                        randomTime = Random.Range(3.5f, 5f);
                    }
                    else if (TempstaticMemory.currentTime > 55f)
                    {
                        randomTime = Random.Range(6f, 8.5f);
                    }
                    else if (TempstaticMemory.currentTime > 40f)
                    {
                        randomTime = Random.Range(9f, 11f);
                    }
                    else if (TempstaticMemory.currentTime > 25f)
                    {
                        randomTime = Random.Range(9f, 13f);
                    }
                    else
                    {
                        randomTime = Random.Range(10f, 15f);
                    }
                } else
                {
                    randomTime = Random.Range(0f, 0.7f);
                    // The tutorial flag is spent on its first use, so later mines return to the
                    // time-based delays.
                    tutoCheck = false;
                }
                
                break;
        }

        yield return new WaitForSeconds(randomTime);

        GameObject obj = instance.GetObjectWithType(gameObject.name, transform);
        // The pooled object's name decides whether it gets a reset; only "Fish" objects have
        // ReFreshFish called.
        if(obj.name.Equals("Fish"))
        {
            obj.GetComponent<FishMove>().ReFreshFish();
        }
        yield return new WaitForSeconds(Random.Range(1f, 3f));

        // Restarting by string keeps every link of the chain reachable by
        // StopCoroutine("AppearFish").
        StartCoroutine("AppearFish");

    }

    void StopGame()
    {
        StopCoroutine("AppearFish");
    }

}
