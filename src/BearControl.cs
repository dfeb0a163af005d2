/*
 * Runs a bear's sleep and attack cycle by switching between state objects. The sleep sequence
 * shows entry 0 for 2.6 s and then switches to entry 1. Setting BearAttack makes Update run the
 * attack sequence: entry 2 is shown for 3 s, the player's "BearAttack" coroutine starts, and sleep
 * resumes. bearObj needs at least three entries.
 */
using UnityEngine;
using System.Collections;

public class BearControl : MonoBehaviour {

    private int bearCount;
    public GameObject[] bearObj;
    public GameObject[] pandaObj;

    private GameObject[] activeBearObj;
    
    private Animator bear_Animator;
	
	public bool BearAttack;
	
	public Transform leftBearAttack;
	public Transform rightBearAttack;
	
	bool isAttack;
	public PlayerControl player;

    int rand_pos;
	
    void Start()
    {
        activeBearObj = new GameObject[4];
        for (int i = 0; i < pandaObj.Length; i++)
        {
            pandaObj[i].SetActive(false);
        }
        activeBearObj = bearObj;
        
        StartCoroutine(BearSleepProcess());
    }

    IEnumerator BearSleepProcess()
    {
        activeBearObj[0].SetActive(true);
        yield return new WaitForSeconds(2.6f);

        activeBearObj[1].SetActive(true);
        activeBearObj[0].SetActive(false);
    }

    IEnumerator BearAttackProcess()
    {
        activeBearObj[1].SetActive(false);
        activeBearObj[2].SetActive(true);
        Debug.Log("Bear Sleep");
        yield return new WaitForSeconds(3f);

        // Started by name on the player's MonoBehaviour, so it runs there, and the name must match
        // a PlayerControl coroutine.
        player.StartCoroutine("BearAttack");

        activeBearObj[2].SetActive(false);
	    
		
        isAttack = false;

        yield return StartCoroutine(BearSleepProcess());
    }
	void Update(){
		if(BearAttack){
			StartCoroutine(BearAttackProcess());
            // Clearing the flag in the same frame keeps one request from starting more than one
            // attack.
            BearAttack = false;
		}
    }
}
