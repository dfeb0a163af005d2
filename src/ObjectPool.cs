/*
 * Keeps reusable lists of game objects for penguins, fish, mines, UFOs, gifts, ducks and duck
 * click effects, so they can be handed out and taken back instead of being built each time. Awake
 * makes one list per ObjectBuffer entry, decodes the saved special-penguin bitmask, then fills the
 * lists from prefabs or from objects already placed under the scene containers. GetObjectWithType
 * removes the first pooled object of a category, reparents it and activates it; if the category is
 * empty it refills it and tries again. PoolObject takes an object back by its name, resets it
 * under its container and deactivates it, except UFOs, which are destroyed. Both paths share the
 * same lists through the static singleton accessor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Parent whose children are the penguin teams; each team child needs at least three penguin
    /// variants, because penguinProcess picks child 0, 1 or 2.
    /// </summary>
    public GameObject Penguins;
    /// <summary>
    /// Parent whose children are the fish prefabs, indexed by the values FishsData returns.
    /// </summary>
    public GameObject Fishs;

    private GameObject[] eachObjects_Penguin;
    private GameObject[] eachObjects_Fish;
    /// <summary>
    /// Only element 0 of this array and of the gift, duck and UFO arrays is ever instantiated here;
    /// the UFO array's length only bounds the random number given to UFOControl.
    /// </summary>
    public GameObject[] eachObjects_Mine; 
    public GameObject[] eachObjects_UFO;
    public GameObject[] eachObjects_Gift;
    public GameObject[] eachObjects_Duck;
    public GameObject eachObjects_Duck_Click;

    /// <summary>
    /// One list per ObjectType value, created in Awake with ObjectBuffer.Length entries, so
    /// ObjectBuffer needs at least seven elements for every category index to exist.
    /// </summary>
    public List<GameObject>[] ObjectPooled;
    /// <summary>
    /// Refill size per category: each CreateObjectInstantiate method loops from 0 to this value
    /// inclusive, so an entry of 5 creates 6 objects.
    /// </summary>
    public int[] ObjectBuffer;
    public int specialPenguinCount = 0;

    /// <summary>
    /// Pooled objects are parented to these containers while inactive, and the Init methods adopt
    /// whatever children the mine, UFO, gift and duck containers already hold.
    /// </summary>
    public GameObject penguinSpace;
    public GameObject fishSpace;
    public GameObject mineSpace;
    public GameObject UFOSpace;
    public GameObject GiftSpace;
    public GameObject DuckSpace;
    public GameObject DuckClickSpace;

    /// <summary>
    /// Team index chosen in CreateObject and reused by every later penguin refill, so all penguins
    /// built by this pool come from one team.
    /// </summary>
    int penguin_type;
    public static int debugCount;


    public static ObjectPool _instance = null;

    /// <summary>
    /// Looks up a scene object named "ObjectPool" on first use and caches it; OnDestroy clears the
    /// cache, so the next call searches the scene again.
    /// </summary>
    public static ObjectPool getInstance()
    {
        if (_instance == null)
        {
            _instance = GameObject.Find("ObjectPool").GetComponent<ObjectPool>();
        }
        return _instance;
    }
    private int[] gatchPengiunIndex;
    /// <summary>
    /// Indices of penguins whose bit is set in the saved special-penguin masks; getSpecialPenguin
    /// fills it before CreateObject reads it.
    /// </summary>
    ArrayList Special_Penguin_Check;

    void Awake()
    {
        // objectPool 생성
        int objectCategorySize = ObjectBuffer.Length;
        // The lists must exist before any creation step, because every creation path ends in
        // ObjectPooled[...].Add.
        ObjectPooled = new List<GameObject>[objectCategorySize];
        for (int i = 0; i < objectCategorySize; i++)
        {
            ObjectPooled[i] = new List<GameObject>();
        }
        // Must run before CreateObject: it fills eachObjects_Penguin and Special_Penguin_Check,
        // which the team choice and penguinProcess both index into.
        getSpecialPenguin();
        CreateObject();
        Resources.UnloadUnusedAssets();
    }
    void CreateObject()
    {        
        CreateObjectInstantiate_Fish();

        // A saved team of -1 means a random pick among the unlocked special penguins; any other
        // value is used directly as an index into eachObjects_Penguin.
        penguin_type = PlayerPrefs.GetInt("selectPenguinTeam", 0);
        if(penguin_type == -1)
        {
            penguin_type = (int)Special_Penguin_Check[Random.Range(0, Special_Penguin_Check.Count)];
        }
        TempstaticMemory.penguinTeam = penguin_type;
        CreateObjectInstantiate_Penguin();

        // Mines, gifts, UFOs and ducks start from objects already under their containers, while
        // the click effect is instantiated from its prefab.
        InitCreateObject_Mine();
        InitCreateObject_Gift();
        InitCreateObject_UFO();
        InitCreateObject_Duck();
        CreateObjectInstantiate_Duck_Click();
    }

    /// <summary>
    /// Builds ObjectBuffer[Penguin] + 1 penguins of the current team and parks each one inactive
    /// under penguinSpace; this is also the refill path when the penguin list runs dry.
    /// </summary>
    void CreateObjectInstantiate_Penguin()
    {
        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.Penguin]; i++)
        {
            GameObject Penguin = penguinProcess(penguin_type);
            // PoolObject and GetObjectWithType switch on this name, so a different name would stop
            // the object from being pooled.
            Penguin.name = "Penguin";
            Penguin.transform.parent = penguinSpace.transform;
            PoolObject(Penguin);
        }
    }

    /// <summary>
    /// Rebuilds eachObjects_Fish from the Fishs children on every call, then instantiates
    /// ObjectBuffer[Fish] + 1 fish.
    /// </summary>
    void CreateObjectInstantiate_Fish()
    {
        GameObject Fish = null;
        FishsData fishData = FishsData.getInstance();
        
        int childCount = Fishs.transform.childCount;
        eachObjects_Fish = new GameObject[childCount];
        int fish_num = 0;
        for(int i=0; i<childCount; i++)
        {
            eachObjects_Fish[i] = Fishs.transform.GetChild(i).gameObject;
        }

        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.Fish]; i++)
        {
            int temp_index = fishData.getFishIndex_wholeSpace();
            // A background-specific fish index takes precedence; -1 means there is none, and the
            // general index is used instead.
            int temp_skinNumber = fishData.getFishIndex_byBG(TempstaticMemory.skinNumber);

            if (temp_skinNumber != -1)
            {
                Fish = Instantiate(eachObjects_Fish[temp_skinNumber]);
                fish_num = temp_skinNumber;
            }
            else
            {
                Fish = Instantiate(eachObjects_Fish[temp_index]);
                fish_num = temp_index;
            }

            // FishMove is added only when the prefab lacks it, so setNumber (the chosen prefab
            // index plus one, e.g. index 2 gives 3) is set only on a freshly added component.
            if (Fish.GetComponent<FishMove>() == null) {
                FishMove _tempFishMove = Fish.AddComponent<FishMove>( );
                _tempFishMove.setNumber = fish_num + 1;
            }
            Fish.name = "Fish";
            float speed = 4;
            // Speed follows temp_index even when the background fish was instantiated; e.g.
            // temp_index 1 gives speed 8 whichever prefab was used, and indices 3 and above get 4.
            switch (temp_index)
            {
                case 0:
                    speed = 6;
                    break;

                case 1:
                    speed = 8;
                    break;

                case 2:
                    speed = 11;
                    break;

                default:
                    speed = 4;
                    break;
            }
            Fish.GetComponent<FishMove>().setSpeed(speed);
            // PoolObject disables the fish's AudioSource, so fish prefabs need that component.
            PoolObject(Fish);
        }
    }

    /// <summary>
    /// Adopts every existing child of UFOSpace into the UFO list and hides it; GetObjectWithType
    /// does not draw from this list.
    /// </summary>
    void InitCreateObject_UFO()
    {
        int childCount = UFOSpace.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject UFO = UFOSpace.transform.GetChild(i).gameObject;
            UFO.name = "UFO";
            ObjectPooled[(int)ObjectType.UFO].Add(UFO);
            UFO.SetActive(false);
        }
    }

    /// <summary>
    /// Each UFO comes from prefab 0; the random draw only sets UFOControl.number on the child named
    /// "UFO", e.g. _rNum 2 gives number 3.
    /// </summary>
    void CreateObjectInstantiate_UFO()
    {
        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.UFO]; i++)
        {
            int _rNum = Random.Range(0, eachObjects_UFO.Length);

            GameObject UFO = GameObject.Instantiate(eachObjects_UFO[0]);
            int _number = _rNum + 1; // 1부터 시작
            UFO.transform.FindChild("UFO").GetComponent<UFOControl>().number = _number;
            UFO.name = "UFO";
            UFO.transform.parent = UFOSpace.transform;
            PoolObject(UFO);
        }
    }

    void InitCreateObject_Mine()
    {
        int childCount = mineSpace.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject Mine = mineSpace.transform.GetChild(i).gameObject;
            Mine.name = "Mine";
            // Scene mines get MineMove when they lack it, the same as instantiated mines.
            if (Mine.GetComponent<MineMove>() == null) {
                Mine.AddComponent<MineMove>( );
            }
            ObjectPooled[(int)ObjectType.Mine].Add(Mine);
            Mine.SetActive(false);
        }
    }

    void CreateObjectInstantiate_Mine()
    {
        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.Mine]; i++)
        {
            GameObject Mine = GameObject.Instantiate(eachObjects_Mine[0]);
            Mine.name = "Mine";
            if (Mine.GetComponent<MineMove>() == null) {
                Mine.AddComponent<MineMove>( );
            }
            Mine.transform.parent = mineSpace.transform;
            PoolObject(Mine);
        }
    }

    void InitCreateObject_Gift()
    {
        int childCount = GiftSpace.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject Gift = GiftSpace.transform.GetChild(i).gameObject;
            Gift.name = "Gift";
            ObjectPooled[(int)ObjectType.GIFT].Add(Gift);
            Gift.SetActive(false);
        }
    }

    void CreateObjectInstantiate_Gift()
    {
        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.GIFT]; i++)
        {
            GameObject Gift = GameObject.Instantiate(eachObjects_Gift[0]);
            Gift.name = "Gift";
            Gift.transform.parent = GiftSpace.transform;
            PoolObject(Gift);
        }
    }

    void InitCreateObject_Duck()
    {
        int childCount = DuckSpace.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject Duck = DuckSpace.transform.GetChild(i).gameObject;
            Duck.name = "Duck";
            ObjectPooled[(int)ObjectType.DUCK].Add(Duck);
            Duck.SetActive(false);
        }
    }

    void CreateObjectInstantiate_Duck()
    {
        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.DUCK]; i++)
        {
            GameObject Duck = GameObject.Instantiate(eachObjects_Duck[0]);
            Duck.name = "Duck";
            Duck.transform.parent = DuckSpace.transform;
            PoolObject(Duck);
        }
    }

    /// <summary>
    /// The click effect prefab is a single object rather than an array; its clones are named
    /// "Click_Effect", the key used by PoolObject and GetObjectWithType.
    /// </summary>
    void CreateObjectInstantiate_Duck_Click()
    {
        for (int i = 0; i <= ObjectBuffer[(int)ObjectType.Duck_Click]; i++)
        {
            GameObject Duck_Click = GameObject.Instantiate(eachObjects_Duck_Click);
            Duck_Click.name = "Click_Effect";
            Duck_Click.transform.parent = DuckClickSpace.transform;
            PoolObject(Duck_Click);
        }
    }

    /// <summary>
    /// Returns an object to its category by matching its exact name; any other name falls to
    /// default, and the object is left untouched and not pooled.
    /// </summary>
    public void PoolObject(GameObject obj)
    {
        switch (obj.name)
        {
            case "Penguin":
                obj.transform.parent = penguinSpace.transform;
                obj.transform.localPosition = Vector3.zero;
                // Penguins need a Rigidbody here; zeroing its velocity stops a reused penguin from
                // keeping its last motion.
                obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
                ObjectPooled[(int)ObjectType.Penguin].Add(obj);
                obj.SetActive(false);
                break;

            case "Fish":
                obj.transform.parent = fishSpace.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(false);
                ObjectPooled[(int)ObjectType.Fish].Add(obj);

                obj.GetComponent<AudioSource>().enabled = false;
                break;

            case "Mine":
                obj.transform.parent = mineSpace.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(false);
                ObjectPooled[(int)ObjectType.Mine].Add(obj);
                break;

            case "UFO":
                // UFOs are destroyed instead of stored, matching GetObjectWithType, which
                // instantiates a new UFO for every request.
                GameObject.Destroy(obj);
                break;

            case "Gift":
                obj.GetComponent<AudioSource>().enabled = false;
                obj.transform.parent = GiftSpace.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(false);
                ObjectPooled[(int)ObjectType.GIFT].Add(obj);
                break;

            case "Duck":
                obj.GetComponent<AudioSource>().enabled = false;


                obj.transform.parent = DuckSpace.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(false);
                ObjectPooled[(int)ObjectType.DUCK].Add(obj);
                break;

            case "Click_Effect":
                obj.transform.parent = DuckClickSpace.transform;
                obj.transform.localPosition = Vector3.zero;


                // Each child effect is switched off so a reused click effect starts with all of
                // them hidden; deactivating only the parent would leave the children's own active
                // flags set.
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    obj.transform.GetChild(i).gameObject.SetActive(false);
                }
                obj.SetActive(false);
                ObjectPooled[(int)ObjectType.Duck_Click].Add(obj);
                break;

            default:
                break;

        }
    }

    /// <summary>
    /// The caller owns the returned object until it hands it back through PoolObject. A null parent
    /// moves the object to the scene root, and an unknown type string returns null.
    /// </summary>
    public GameObject GetObjectWithType(string type, Transform parent = null)
    {

        GameObject obj = null;
        switch (type)
        {
            case "Penguin":
                if (ObjectPooled[(int)ObjectType.Penguin].Count > 0)
                {
                    obj = ObjectPooled[(int)ObjectType.Penguin][0];
                    // RemoveAt(0) shifts the rest of the list, so objects are handed out first in,
                    // first out.
                    ObjectPooled[(int)ObjectType.Penguin].RemoveAt(0);
                    obj.transform.parent = parent;

                    obj.SetActive(true);
                }
                else
                {
                    // When ObjectBuffer[Penguin] is zero or more, the refill adds at least one
                    // penguin, so the recursive call takes the pooled branch.
                    CreateObjectInstantiate_Penguin();
                    obj = GetObjectWithType(type, parent);
                    
                }
                break;

            case "Fish":
                if (ObjectPooled[(int)ObjectType.Fish].Count > 0)
                {
                    obj = ObjectPooled[(int)ObjectType.Fish][0];
                    ObjectPooled[(int)ObjectType.Fish].RemoveAt(0);
                    obj.transform.parent = parent;
                    obj.SetActive(true);
                }
                else
                {
                    // A fish refill asks FishsData again for each new fish instead of reusing the
                    // first batch's choices.
                    CreateObjectInstantiate_Fish();
                    obj = GetObjectWithType(type, parent);
                }
                break;

            case "Mine":
                if (ObjectPooled[(int)ObjectType.Mine].Count > 0)
                {
                    obj = ObjectPooled[(int)ObjectType.Mine][0];
                    ObjectPooled[(int)ObjectType.Mine].RemoveAt(0);
                    obj.transform.parent = parent;
                    obj.SetActive(true);
                }
                else
                {
                    CreateObjectInstantiate_Mine();
                    obj = GetObjectWithType(type, parent);
                }
                break;
            case "UFO":
                // A fresh UFO every time; UFOs are never pooled.
                GameObject UFO = GameObject.Instantiate(eachObjects_UFO[0]);
                UFO.name = "UFO";
                UFO.transform.parent = parent;
                UFO.SetActive(true);
                obj = UFO;
                break;
            case "Gift":
                if (ObjectPooled[(int)ObjectType.GIFT].Count > 0)
                {
                    obj = ObjectPooled[(int)ObjectType.GIFT][0];
                    ObjectPooled[(int)ObjectType.GIFT].RemoveAt(0);
                    obj.transform.parent = parent;
                    obj.SetActive(true);
                }
                else
                {
                    CreateObjectInstantiate_Gift();
                    obj = GetObjectWithType(type, parent);
                }
                break;

            case "Duck":
                if (ObjectPooled[(int)ObjectType.DUCK].Count > 0)
                {
                    obj = ObjectPooled[(int)ObjectType.DUCK][0];
                    ObjectPooled[(int)ObjectType.DUCK].RemoveAt(0);
                    obj.transform.parent = parent;
                    obj.SetActive(true);
                }
                else
                {
                    CreateObjectInstantiate_Duck();
                    obj = GetObjectWithType(type, parent);
                }
                break;

            case "Click_Effect":
                if (ObjectPooled[(int)ObjectType.Duck_Click].Count > 0)
                {
                    obj = ObjectPooled[(int)ObjectType.Duck_Click][0];
                    ObjectPooled[(int)ObjectType.Duck_Click].RemoveAt(0);
                    obj.transform.parent = parent;
                    obj.SetActive(true);
                }
                else
                {
                    CreateObjectInstantiate_Duck_Click();
                    obj = GetObjectWithType(type, parent);
                }
                break;
        }
        return obj;
    }

    /// <summary>
    /// Loads the Penguins children into eachObjects_Penguin and decodes the saved bitmasks into
    /// Special_Penguin_Check. Indices 0 to 18 read bits 0 to 18 of "specialPenguin", which defaults
    /// to 1, so index 0 counts when nothing is saved. From index 19 the record switches to
    /// "specialPenguin2", cut to its low 16 bits, and index 19 + k reads bit k.
    /// </summary>
    void getSpecialPenguin()
    {
        Special_Penguin_Check = new ArrayList();
        gatchPengiunIndex = new int[5];
        int childCount = Penguins.transform.childCount;
        eachObjects_Penguin = new GameObject[childCount];
        for (int i = 0; i < childCount; i++)
        {
            eachObjects_Penguin[i] = Penguins.transform.GetChild(i).gameObject;
        }
        int _maxcount = 32; //펭귄은 32개
        ushort _byte = 1;
        //해당 바이트 가져옴
        int _byteRecord = PlayerPrefs.GetInt("specialPenguin", 1);
        for (int i = 0; i < _maxcount; i++)
        {
            if (i == 19) // 기사 1개 
            {
                _byteRecord = (ushort)PlayerPrefs.GetInt("specialPenguin2", 0);
            }
            else if(i == 39) // 해커 1개
            {
                _byteRecord = (ushort)PlayerPrefs.GetInt("specialPenguin3", 0);
            }
            // Only the lowest bit is tested, because the record shifts right once per index.
            // Example: a record of 5 (binary 101) adds indices 0 and 2 and skips 1.
            if ((_byteRecord & _byte) == 1) //같은게 1일 때 스페셜펭귄 1.
            {
                Special_Penguin_Check.Add(i);
            }
            _byteRecord >>= 1;
        }
    }

    void getFishData()
    {
        int _byteRecord = PlayerPrefs.GetInt("ownFishCount_1", 0);
        ushort _byte = 1;
        int _maxcount = 44;
        for (int i = 0; i < _maxcount; i++)
        {
            if (i == 20) // 물고기 20개
            {
                _byteRecord = PlayerPrefs.GetInt("ownFishCount_2", 0);
            }
            else if(i == 40) 
            {
                _byteRecord = PlayerPrefs.GetInt("ownFishCount_3", 0);
            }
            _byteRecord >>= 1;
        }
    }
    /// <summary>
    /// Sets the bit for one penguin index, using the same layout getSpecialPenguin reads. Values
    /// below 19 set that bit in "specialPenguin"; 19 and above subtract 19 and write to
    /// "specialPenguin2". Example: value 21 ORs 4 (bit 2) into "specialPenguin2", while value 3 ORs
    /// 8 into "specialPenguin".
    /// </summary>
    public void setSpecialPenguin(int value = 0)
    {
        int _key = 0;
        int _byteRecord = PlayerPrefs.GetInt("specialPenguin", 1);

        if (value >= 19)
        {
            _key = 2;
            _byteRecord = PlayerPrefs.GetInt("specialPenguin2", 0);
            value -= 19;
        }
        else if(value >= 39)
        {
            _key = 3;
            _byteRecord = PlayerPrefs.GetInt("specialPenguin3", 0);
            value -= 39;
        }
        int _bit = 1;
        // Shifts 1 left value times; a value of 0 or less leaves 1, the bit for the first index of
        // that record.
        for (int i = 0; i < value; i++)
        {
            _bit <<= 1;
        }
        // OR keeps bits that are already set, so marking the same penguin twice changes nothing.
        _byteRecord = _byteRecord | _bit;
        if(_key == 0)
        {
            PlayerPrefs.SetInt("specialPenguin", _byteRecord);
        }
        else if(_key == 2)
        {
            PlayerPrefs.SetInt("specialPenguin2", _byteRecord);
        }
        else if (_key == 3)
        {
            PlayerPrefs.SetInt("specialPenguin3", _byteRecord);
        }
    }

    /// <summary>
    /// Clones one of the first three variants under the chosen team (integer Random.Range excludes
    /// 3) and randomises it: a uniform scale from 1.8 to 2.5 on child 0, and an animation speed
    /// whose range depends on the team index.
    /// </summary>
    GameObject penguinProcess(int penguin_type)
    {
        GameObject real_penguin = null;
        int rand_idx = UnityEngine.Random.Range(0, 3);
        GameObject _localPenguins = eachObjects_Penguin[penguin_type].transform.GetChild(rand_idx).gameObject;
        real_penguin = GameObject.Instantiate(_localPenguins);

        float _scale = UnityEngine.Random.Range(1.8f, 2.5f);
        // Child 0 needs a child named "penguin" with a SpriteRenderer, and child 0 itself needs an
        // Animator, or these lines throw.
        real_penguin.transform.GetChild(0).FindChild("penguin").GetComponent<SpriteRenderer>().sortingOrder = 1;
        real_penguin.transform.GetChild(0).localScale = new Vector3(_scale, _scale, _scale);
        Animator anim = real_penguin.transform.GetChild(0).GetComponent<Animator>();
        switch (penguin_type)
        {
            case 0: // 직업
                anim.speed = UnityEngine.Random.Range(0.9f, 1.2f);
                break;
            case 1: // 슈퍼  
                anim.speed = UnityEngine.Random.Range(1.2f, 1.8f);
                break;
            case 2: // 열혈
                anim.speed = UnityEngine.Random.Range(0.6f, 1f);
                break;
            case 3: // 냥이
                anim.speed = UnityEngine.Random.Range(0.5f, 1.5f);
                break;
            default:
                anim.speed = UnityEngine.Random.Range(0.8f, 2.3f);
                break;
        }
        return real_penguin;
    }
    /// <summary>
    /// These values index both ObjectPooled and ObjectBuffer, so they must stay 0 to 6 in this
    /// order to match ObjectBuffer's entries.
    /// </summary>
    enum ObjectType {
        Penguin = 0,
        Fish = 1,
        Mine = 2,
        UFO = 3,
        GIFT = 4,
        DUCK = 5,
        Duck_Click = 6
    }

    /// <summary>
    /// Clears the static reference so getInstance searches the scene again instead of returning
    /// this destroyed component.
    /// </summary>
    void OnDestroy( ){
        _instance = null;
    }
}
