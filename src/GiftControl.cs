/*
 * Moves a pooled "Gift" raft with penguin riders, or a "Duck", along a water road from a random
 * side. OnEnable picks the side, mirrors the scale, sets the starting road index and, for a Gift,
 * boards pooled penguins whose number falls as game time grows. FixedUpdate steps x by 0.1 per
 * physics step and takes y from the road. Joint triggers advance the road index and return the
 * object to the pool past the far end. When touched, Present_Penguin hands the riders to the
 * player, and soundandPool hides the object while its sound plays and then pools it. Behaviour
 * branches on gameObject.name, so only objects named "Gift" or "Duck" get their specific handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiftControl : MonoBehaviour {

    public float power = 0;
    ObjectPool pool;
    int penguin_count;
    public PlayerControl player;
    public WaterRoad road;

    public Transform LeftRoadStarter;
    public Transform RightRoadStarter;

    /// <summary>
    /// Three depth lanes for riders; a rider's seat index mod 3 picks its lane.
    /// </summary>
    float[] penguin_z_pos = { -1.7f, -0.23f, 1.4f };

    GameObject touchEffect;
    Transform trackEffect;
    public Transform destinationTrs;
    int removeCount;
    bool leftdireciton;

    int nextIndex;
    void Awake()
    {
        pool = ObjectPool.getInstance();
        touchEffect = transform.FindChild("touchEffect").gameObject;
    }

    void OnDisable()
    {
        // During first install this hides the tutorial hint and reactivates its TutoObj child, so
        // the next showing starts with that child visible.
        if (TempstaticMemory.isFirstInstall)
        {
            transform.FindChild("Tuto").gameObject.SetActive(false);
            transform.FindChild("Tuto").FindChild("TutoObj").gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        float gameTime = TempstaticMemory.currentTime;
        touchEffect.SetActive(false);

        int iscoming_Direction;
        // The integer overload excludes the maximum, so this yields 0 or 1 with equal odds.
        iscoming_Direction = Random.Range(0, 2);

        if (iscoming_Direction == 0)
        {
            transform.position = LeftRoadStarter.position;
            leftdireciton = true;
            // A left-bound object starts at road index 10 and moves toward lower x; a right-bound
            // one starts at index 1 and moves toward higher x.
            nextIndex = 10;
            if(gameObject.name.Equals("Gift"))
            {
                // A negative x scale on the right-side start mirrors the object to face its travel
                // direction.
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }else if(gameObject.name.Equals("Duck"))
            {
                transform.localScale = new Vector3(75f, 75f, 75f);
            }
        }
        else
        {
            transform.position = RightRoadStarter.position;
            leftdireciton = false;
            nextIndex = 1;
            if (gameObject.name.Equals("Gift"))
            {
                transform.localScale = new Vector3(-1.2f, 1.2f, 1.2f);
            }
            else if (gameObject.name.Equals("Duck"))
            {
                transform.localScale = new Vector3(-75f, 75f, 75f);
            }
        }

        if (gameObject.name.Equals("Gift"))
        {
            // The integer maximum is exclusive, so riders number 2–5 before 10 s, 2–4 before 25 s,
            // 2–3 before 55 s and 1–2 after that.
            if (gameTime < 10f)
            {
                penguin_count = Random.Range(2, 6);
            }
            else if (gameTime < 25f)
            {
                penguin_count = Random.Range(2, 5);
            }
            else if (gameTime < 55f)
            {
                penguin_count = Random.Range(2, 4);
            }
            else
            {
                penguin_count = Random.Range(1, 3);
            }

            Transform penguins = transform.FindChild("Penguins");
            // Riders of a raft that left untouched go back to the pool before the new ones board.
            for (int i = penguins.childCount - 1; i >= 0; i--)
                PenguinOut(penguins.GetChild(i).gameObject);

            for (int i = 0; i < penguin_count; i++)
            {
                // Passing penguins as the parent puts each pooled rider inside the Penguins child.
                GameObject obj = ObjectPool.getInstance().GetObjectWithType("Penguin", penguins);
                PenguinIn(obj, i);
            }
        }
    }

    void PenguinIn(GameObject DisplayPenguin, int pos)
    {
        // Riders become kinematic, with movement and collider off, so they ride along with the
        // raft instead of being simulated.
        DisplayPenguin.GetComponent<Rigidbody>().isKinematic = true;
        DisplayPenguin.GetComponent<CharacterMove>().enabled = false;
        DisplayPenguin.GetComponent<Collider>().enabled = false;

        int temp_zpoint = pos % 3;
        // For example, seat 4 sits in lane 1 at z -0.23 with x = -0.5 + 4 × 0.3 = 0.7; seat 0 sits
        // at x -0.5, z -1.7.
        float x_point = -0.5f + pos * 0.3f;
        DisplayPenguin.transform.localPosition = new Vector3(x_point, 0.5f, penguin_z_pos[temp_zpoint]);

        Vector3 penguinScale = DisplayPenguin.transform.localScale;
        // Forces the rider's own x scale positive so a mirror left from earlier use is removed.
        penguinScale.x = Mathf.Abs(penguinScale.x);
        DisplayPenguin.transform.localScale = penguinScale;
    }
    void PenguinOut(GameObject DisplayPenguin)
    {
        DisplayPenguin.GetComponent<Rigidbody>().isKinematic = false;
        DisplayPenguin.GetComponent<CharacterMove>().enabled = true;
        DisplayPenguin.GetComponent<Collider>().enabled = true;
        pool.PoolObject(DisplayPenguin);
    }

    void Present_Penguin()
    {
        touchEffect.SetActive(true);
        if (TempstaticMemory.isFirstInstall)
        {
            transform.FindChild("Tuto").gameObject.SetActive(false);
        }
        if(gameObject.name.Equals("Gift"))
        {
            // The loop always takes child 0, so it hands over distinct penguins only if
            // IncreasePenguin moves each one out of Penguins.
            for (int i = 0; i < penguin_count; i++)
            {
                Transform DisplayPenguin = transform.FindChild("Penguins").GetChild(0);
                DisplayPenguin.GetComponent<Rigidbody>().isKinematic = false;
                DisplayPenguin.GetComponent<CharacterMove>().enabled = true;
                DisplayPenguin.GetComponent<Collider>().enabled = true;

                player.IncreasePenguin(DisplayPenguin.gameObject);
            }
        }        
        StartCoroutine("soundandPool");
    }

    /// <summary>
    /// Detaches DuckAddSprite and fades it in by 0.1 alpha per physics step while it rises from y 1
    /// by 0.35 per step. The rise stops once y passes 8.5, after 22 steps ending at 8.7. The sprite
    /// then holds for 0.5 s, is hidden and is re-attached at the local origin.
    /// </summary>
    IEnumerator DuckAnimation()
    {
        
        float initY = 1f;
        float destY = 8.5f;
        float moveY = initY;

        Transform duckAddImg = transform.FindChild("DuckAddSprite");
        
        if (transform.localScale.x < 0f)
        {
            duckAddImg.localScale = new Vector3(-0.08f, 0.08f, 0.08f);
        }
        else
        {
            duckAddImg.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        }
        
        SpriteRenderer duckAddSprite = duckAddImg.GetComponent<SpriteRenderer>();
        // The fade starts from the sprite's current alpha, even though the colour shown is reset
        // to 0 below.
        float d_alpha = duckAddSprite.color.a;
        Color d_color = new Color(1f, 1f, 1f, 0f);
        Vector3 animationPos = duckAddImg.position;

        d_color.a = 0f;
        duckAddSprite.color = d_color;

        animationPos.y = initY;
        duckAddImg.position = animationPos;
        duckAddImg.parent = null;

        do
        {
            d_alpha += 0.1f;
            moveY += 0.35f;

            yield return new WaitForFixedUpdate();

            if(d_alpha >= 1f)
            {
                d_alpha = 1f;

            }
            
            d_color.a = d_alpha;
            duckAddSprite.color = d_color;

            animationPos.y = moveY;
            duckAddImg.position = animationPos;

            

        } while (moveY <= destY);
        
        yield return new WaitForSeconds(0.5f);
        d_color.a = 0f;
        duckAddSprite.color = d_color;
        duckAddImg.parent = transform;
        duckAddImg.localPosition = Vector3.zero;
        
        duckAddImg = null;
        duckAddSprite = null;
     }

    IEnumerator soundandPool()
    {
        AudioSource audio = GetComponent<AudioSource>();
        BoxCollider b_coll = GetComponent<BoxCollider>();

        // Sound is on unless PlayerPrefs "sound" is set to something other than 1, which disables
        // the AudioSource.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audio.enabled = true;
        }
        else
        {
            audio.enabled = false;
        }
        if (gameObject.name.Equals("Gift"))
        {
            GameObject penguinsChild = transform.FindChild("Penguins").gameObject;
            GameObject raftChild = transform.FindChild("dec_raft").gameObject;
            // The collider and visuals are off while the clip plays so the object can't be touched
            // again. They are restored before pooling so the object is whole when it is
            // re-enabled.
            b_coll.enabled = false;
            penguinsChild.SetActive(false);
            raftChild.SetActive(false);
            

            
            yield return new WaitForSeconds(audio.clip.length);
            penguinsChild.SetActive(true);
            raftChild.SetActive(true);
            b_coll.enabled = true;
            

        }
        else if (gameObject.name.Equals("Duck"))
        {
            b_coll.enabled = false;
            GameObject child = transform.FindChild("dec_rubberduck").gameObject;
            child.SetActive(false);
            
            yield return new WaitForSeconds(audio.clip.length);
            yield return new WaitForSeconds(0.5f);
            child.SetActive(true);
            b_coll.enabled = true;
        }
     
        // Both branches wait and then pool; any other name is pooled at once.
        pool.PoolObject(gameObject);
        
    }

    void ForcePool()
    {
        // Uses the same route as a touch, so a forced removal still hides the object for the
        // clip's length before pooling.
        StartCoroutine("soundandPool");

    }
    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.name.Contains("joint"))
        {
            // Joint numbers map to road index N - 12: "joint15" gives 3, and "joint23" gives 11,
            // which is clamped to 10. A right-bound object is pooled once the index passes 10,
            // which needs joint24 or above; a left-bound one is pooled once it falls below 1. A
            // name whose remainder isn't an integer makes int.Parse throw.
            nextIndex = int.Parse(hit.gameObject.name.Replace("joint", string.Empty)) - 12;

            if (nextIndex == 11)
            {
                nextIndex = 10;
            }
            if ((nextIndex > 10 && !leftdireciton) || (nextIndex < 1 && leftdireciton))
            {
                pool.PoolObject(gameObject);
            }
        }
    }
    IEnumerator TutorialFinger()
    {
        // Taps are blocked for 6.5 s, then the hint appears and the collider is enabled again.
        GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(6.5f);
        transform.FindChild("Tuto").gameObject.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
        yield return new WaitForSeconds(5f);
    }
    void FixedUpdate()
    {
        Vector3 t_pos = transform.position;
        if (leftdireciton)
        {
            t_pos.x -= 0.1f;
        }
        else
        {
            t_pos.x += 0.1f;
        }
        // Height follows the road segment at nextIndex, lifted by 0.1.
        t_pos.y = road.getYPos(nextIndex, t_pos.x, leftdireciton) + 0.1f;
                
        transform.position = t_pos;
   
    }
    
    /// <summary>
    /// Reports the rider count chosen in the last OnEnable.
    /// </summary>
    public int getGiftPenguin
    {
        get { return penguin_count; }
    }
}
