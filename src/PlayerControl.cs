/*
 * Owns the penguin flock. It spawns penguins from the object pool as its children, relays
 * movement, weather, wind and UFO effects to every child by message, and keeps the flock's mean
 * position and velocity. count tracks live penguins and is mirrored into
 * TempstaticMemory.penguinCount; Die lowers it and the IncreasePenguin overloads raise it. boids
 * is a separate list that feeds the flock average, so a penguin can be counted before it is in
 * that list. Once count reaches zero, LateUpdate either ends the run or restarts the tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayerControl : MonoBehaviour {
    /// <summary>
    /// Spawn grid spacing: each penguin sits 1.25 further out in x and 0.4 further back in z than
    /// the one before it on its side.
    /// </summary>
    private const float distanceX = 1.25f;
    private const float distanceZ = 0.4f;
    private ObjectPool pool;

    public int createCount;
    public flagControl flag;
    public GameObject windPos;
    public GameObject windSound;
    private Animator windEffect;

    public UIManager UI;
    public addPenguinCount addCountLabel;
    public GameObject chasee;
    public GameObject plus_icon;

	//무리 지어 배치 할 때 필요한 float 변수들
	public Vector3 flockCenter = new Vector3(0f, 0, 0);	//flock의 중심 좌표
	public Vector3 flockVelocity = new Vector3(0f, 0, 0);	//flock의 이동 방향
	public float minVelocity = 5f;	//flokc의 최소 이동 속도
	public float maxVelocity = 20f;	//flock의 최대 이동 속도
	public float randomness = 1f;     // randomness adds a little bit more spice
	public int flockSize = 20;	//flock의 크기(펭귄 수)

	private ArrayList boids;

    /// <summary>
    /// Set to 0 or 1 in Start; it picks the side that AutoFirstMove pushes toward.
    /// </summary>
    private int rand_direction = -1;
    //펭귄 개체수 체크를 위해.
    private PenguinsData data;
    /// <summary>
    /// Live penguin count. It can run ahead of boids.Count for the 0.5 seconds that waitForAddList
    /// waits.
    /// </summary>
    private int count;
    private bool stormWind = false;//폭풍은 false
    /// <summary>
    /// Number of WindAttack coroutines now running; the wind sound goes off only when this drops
    /// back to zero.
    /// </summary>
    private int windCount = 0;
    private float deltaX = 0.015f;
    private bool isBearAttack = false;
    /// <summary>
    /// Sideways impulses for BearAttack: force[0] for penguins far from the mean x, force[1] for
    /// those near it.
    /// </summary>
    private float[] force = new float[] { 100f, 150f };
    /// <summary>
    /// Last UFO position from UFOTESTPOS. It goes to penguins when the magnet starts and to
    /// penguins that join while the magnet is on.
    /// </summary>
    private Vector3 ufopos;
    /// <summary>
    /// isMag and isFlow stay true while their effect runs, so penguins added in that time receive
    /// it too.
    /// </summary>
    private bool isMag = false;
    private bool isFlow = false;
    /// <summary>
    /// Stops LateUpdate from sending EndSignal more than once. Adding penguins from the UFO clears
    /// it again.
    /// </summary>
    private bool isEnd;

    void Awake() {
        // count starts at createCount, so TempstaticMemory already holds the count before Start
        // spawns the penguins.
        TempstaticMemory.penguinCount = count = createCount;
        pool = ObjectPool.getInstance();
        data = PenguinsData.getInstance();
    }

    void Start() {
        rand_direction = UnityEngine.Random.Range(0, 2);
        boids = new ArrayList ();

        int x = 0;
        int z = 0;
        // Builds two diagonal rows from the center: halfCount penguins going right (x = 0, 1.25,
        // 2.5…) and the rest mirrored left, both stepping back 0.4 in z. For example, createCount
        // 5 puts 2 on the right and 3 on the left. The first penguin of each row shares the
        // position (0, 0.5, 0).
        int halfCount = createCount / 2;

        for (int i = 0; i < halfCount; i++) {

			GameObject penguin = pool.GetObjectWithType("Penguin", transform);
			penguin.GetComponent<BoidFlocking>().SetController(gameObject);
			boids.Add(penguin);
            penguin.transform.localPosition = new Vector3(x * distanceX, 0.5f, z++ * distanceZ);
            x++;
        }

        x = 0;
        z = 0;
        for (int i = 0; i < createCount - halfCount; i++) {
			GameObject penguin = pool.GetObjectWithType("Penguin", transform);
			penguin.GetComponent<BoidFlocking>().SetController(gameObject);
			boids.Add(penguin);
            penguin.transform.localPosition = new Vector3(-1 * x * distanceX, 0.5f, z++ * distanceZ);
            x++;
        }

        windEffect = windPos.GetComponent<Animator>();

        // If the run is already going when the flock spawns, it starts at once.
        if (TempstaticMemory.isGameStart) {
            StartGame();
        }

    }

    void AllPoolObject() {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++) {
            pool.PoolObject(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Only children named Penguin get physics. The team skill from
    /// penguin_special_skill(penguinTeam + 1) maps skill_type 1 to 4 to a buff message that carries
    /// amount; any other type gives no buff.
    /// </summary>
    void StartGame() {
        for (int i = 0; i < transform.childCount; i++) {
            GameObject penguin = transform.GetChild(i).gameObject;
            if (penguin.name.Equals("Penguin")) {
                penguin.GetComponent<Rigidbody>().isKinematic = false;
                penguin.GetComponent<Rigidbody>().useGravity = true;
            }
        }
        Penguin_Stat.penguin_skill temp = PenguinsData.getInstance().penguin_special_skill(TempstaticMemory.penguinTeam + 1);
        switch (temp.skill_type) {
            case 1:
                SendChildMessage("FrictionBuff", temp.amount); break;
            case 2:
                SendChildMessage("WeightBuff", temp.amount); break;
            case 3:
                SendChildMessage("WindPowerBuff", temp.amount); break;
            case 4:
                SendChildMessage("SpeedBuff", temp.amount); break;
            default:
                break;
        }

            // Keeps nudging the flock one way each physics step until the first touch; a run
            // started twice (a reload's StartSignal, then Start) keeps one nudge.
            StopCoroutine("AutoFirstMove");
            StartCoroutine("AutoFirstMove");
        
    }

    /// <summary>
    /// Sends one move per physics step and restarts itself until isFirstTouch is set. The restart
    /// uses the coroutine's name, so StopCoroutine("AutoFirstMove") can cancel the chain.
    /// </summary>
    IEnumerator AutoFirstMove() {
        if (rand_direction == 0) {
            SendChildMessage("LeftMove", null);
        } else {
            SendChildMessage("RightMove", null);
        }
        yield return new WaitForFixedUpdate();
        if (TempstaticMemory.isFirstTouch) {
            yield return null;
        } else {
            StartCoroutine("AutoFirstMove");
        }
    }

    //시간종료전에는 활성되어있는 펭귄 개체수(count)를 변경할수있으므로 조건으로 걸어 활성 펭귄을 구한다.
    void TimeOver() {
        // Lifts every child by 1 unit, then freezes the penguins in place by making them kinematic
        // with no gravity.
        if (transform.childCount > 0) {
            for (int i = 0; i < transform.childCount; i++) {
                GameObject penguin = transform.GetChild(i).gameObject;
                Vector3 pos = penguin.transform.localPosition;
                pos.y++;
                penguin.transform.localPosition = pos;
                if (penguin.name.Equals("Penguin")) {
                    //도전모드나 미션모드 진행중에는 펭귄이 시멘트층에서 보이지 않게 하기 위해.
                    penguin.GetComponent<Rigidbody>().useGravity = false;
                    penguin.GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }
    }

    //설정된 미션내 목표를 달성했을때.
    void QuestEndGame() {
        if (transform.childCount > 0) {
            for (int i = 0; i < transform.childCount; i++) {
                GameObject penguin = transform.GetChild(i).gameObject;
                if (penguin.name.Equals("Penguin")) {
                    //도전모드나 미션모드 진행중에는 펭귄이 시멘트층에서 보이지 않게 하기 위해.
                    penguin.GetComponent<Rigidbody>().useGravity = false;
                    penguin.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                }
            }
        }
    }

    void PenguinSpecialSkill() {
        for (int i = 0; i < transform.childCount; i++) {
            int special = transform.GetChild(i).GetComponent<CharacterMove>().special;
        }
    }

    void PenguinBuffClear() {
        SendChildMessage("SpecialClear", SendMessageOptions.DontRequireReceiver);
    }

    //number에 따라서 서리 or 비 or 해일효과를 펭귄들에 넣어줌.
    void weatherEffect(int number) {
        switch (number) {
            case 0:
                SendChildMessage("OriginMaterialReturn", null);
                break;
            case 1:
                SendChildMessage("SnowEffect", null);
                break;
            case 2:
                SendChildMessage("RainEffect", null);
                break;
            case 3:
                stormWind = true;

                //폭풍은 양 사이드에서 모두 분다.
                int direction = UnityEngine.Random.Range(0, 2);
                if (direction == 0) {
                    //좌표이동 및 바람속도4배, 유지시간 3초로 진행
                    StartCoroutine(WindAttack('l'));
                } else {
                    //좌표이동 및 바람속도4배, 유지시간 3초로 진행
                    StartCoroutine(WindAttack('r'));
                }
                break;
            default:
                break;
        }
    }

    void RemoveArrayList(GameObject penguin) {
        boids.Remove (penguin);
    }

    //펭귄개체수 체크.
    void Die(){
		// The pre-decrement keeps count and TempstaticMemory.penguinCount equal; when it reaches
		// 0, LateUpdate's end handling starts.
		TempstaticMemory.penguinCount = (--count);
    }

    //SendMessage대신 이걸 쓰도록하자. 느리다나 뭐라나..
    void SendChildMessage(string command, System.Object obj = null) {
        int length = transform.childCount;
        for (int i = 0; i < length; i++) {
            if (obj != null)
                transform.GetChild(i).SendMessage(command, obj, SendMessageOptions.DontRequireReceiver);
            else
                transform.GetChild(i).SendMessage(command, SendMessageOptions.DontRequireReceiver);
        }
    }

    //상자에서 펭귄 영었을때.. 
    public void IncreasePenguin(GameObject penguin) {

        // The old local position is read before reparenting. The halved z and the 5-unit lift are
        // therefore taken from the box-side values and applied under this object.
        Vector3 penguinPos = penguin.transform.localPosition;
        penguinPos.z *= 0.5f;
        penguinPos.y += 5;

        penguin.transform.parent = transform;
        penguin.transform.localPosition = penguinPos;

        Vector3 localScale = penguin.transform.localScale;
        // Forces a positive x scale, so a penguin that was mirrored in the box faces the normal
        // way.
        localScale.x = Mathf.Abs(localScale.x);
        penguin.transform.localScale = localScale;

        penguin.GetComponent<Rigidbody>().useGravity = true;

        count++;
        plus_icon.SetActive(true);
        TempstaticMemory.penguinCount = count;

        // Joins the flock average only after 0.5 seconds; it counts toward count at once.
        StartCoroutine("waitForAddList", penguin);
        // A penguin that joins during the magnet or flow effect gets it at once, like the rest of
        // the flock.
        if (isMag) {
            penguin.GetComponent<CharacterMove>().SendMessage("MagneticUFO", ufopos);
        }
        if (isFlow) {
            penguin.GetComponent<CharacterMove>().SendMessage("FlowedUFO", isFlow);
        }
		penguin.GetComponent<BoidFlocking>().SetController(gameObject);
    }

    //UFO에서 펭귄 여러마리 놔줬을때.
    public void IncreasePenguin(int count) {
        isEnd = false;
        addCountLabel.setCount(count);
        this.count += count;
        plus_icon.SetActive(true);
        int x = 0;
        int z = 0;
        int halfCount = count / 2;

        for (int i = 0; i < halfCount; i++) {
            GameObject penguin = pool.GetObjectWithType("Penguin", transform);
            boids.Add(penguin);
            penguin.transform.localPosition = new Vector3(x * distanceX, 0.5f, z++ * distanceZ);
            x++;
        }

        x = 0;
        z = 0;
        for (int i = 0; i < count - halfCount; i++) {
            GameObject penguin = pool.GetObjectWithType("Penguin", transform);
            boids.Add(penguin);
            penguin.transform.localPosition = new Vector3(-1 * x * distanceX, 0.5f, z++ * distanceZ);
            x++;
        }
        TempstaticMemory.penguinCount = this.count;

		for (int i = 0; i < boids.Count; ++i) {
			GameObject boid = (GameObject)(boids [i]);
			boid.GetComponent<BoidFlocking> ().SetController (gameObject);
		}
    }

    IEnumerator waitForAddList(GameObject obj) {
        yield return new WaitForSeconds(0.5f);
        boids.Add(obj);
    }

    //한방향으로 페달 밟아야함.
    void leftPenguinsMove() {
        // Input is ignored before the run starts and during BearAttack's 2-second window.
        if (TempstaticMemory.isGameStart && !isBearAttack) {
            SendChildMessage("LeftMove", null);
        }
    }

    //한방향으로 페달 밟아야함.
    void rightPenguinsMove() {
        if (TempstaticMemory.isGameStart && !isBearAttack) {
            SendChildMessage("RightMove", null);
        }
    }

    //Auto는 이얼음궁전속에서 나오는 펭귄들에게 적용.
    void MoveAuto(bool check) {
        if (TempstaticMemory.isGameStart) {
            //decide 휴대폰 기울기로 할것인지에 대한 bool값.
            SendChildMessage("AutoMove", check);
        }
    }

    void VelocityClear() {
        //첫 방향으로 정해준 vel Vector3.zero로 초기화.
        for (int i = 0; i < transform.childCount; i++) {
            GameObject penguin = transform.GetChild(i).gameObject;
            Rigidbody rigidbody = penguin.GetComponent<Rigidbody>();
            rigidbody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// For each side: start the wind animation and flag, wait 1.5 s, push the penguins, hold for 3
    /// s (7 s in a storm), stop, wait 1 s, then re-center the flag. A normal gust lasts 5.5 s and a
    /// storm 9.5 s.
    /// </summary>
    IEnumerator WindAttack(char direction /*X좌표값의 상대성을 고려하여 char형으로 입력한다*/) {
        // Gusts overlap late in a run: only the storm clears its own flag, and the sound stays on
        // until the last gust ends.
        bool storm = stormWind;
        windCount++;
        windSound.SetActive(true);//최초작동시 ON
        if (direction == 'l') {
            windEffect.SetTrigger("Left");
            flag.SendMessage("LeftWindAnimation");//깃발도 바람효과에 따라 좌, 우로 이동한다
            yield return new WaitForSeconds(1.5f);
            // stormWind is read live at this point, so a normal gust that gets here while a storm
            // is under way also holds for 7 seconds.
            SendChildMessage("LeftWindAttack", stormWind);
            if (stormWind) {
                yield return new WaitForSeconds(7f);
            } else yield return new WaitForSeconds(3f);
            SendChildMessage("EndLeftWindAttack", stormWind);
            yield return new WaitForSeconds(1f);
            flag.SendMessage("EndWindAnimation");//중앙정렬해준다


        } else if (direction == 'r') {
            flag.SendMessage("RightWindAnimation");
            windEffect.SetTrigger("Right");
            yield return new WaitForSeconds(1.5f);

            SendChildMessage("RightWindAttack", stormWind);
            if (stormWind) {
                yield return new WaitForSeconds(7f);
            } else yield return new WaitForSeconds(3f);
            SendChildMessage("EndRightWindAttack", stormWind);
            yield return new WaitForSeconds(1f);
            flag.SendMessage("EndWindAnimation");//중앙정렬해준다

        }
        if (storm) {
            stormWind = false;
        }

        windEffect.SetTrigger("Exit");
        if (--windCount == 0)
            windSound.SetActive(false);//끄기

    }

    /// <summary>
    /// Loops for the whole run: wait, start a gust on a random side, wait again, then restart by
    /// name while isGameStart holds. percenet_Value is 101 and the percent is drawn from 0 to 100,
    /// so every pass starts a gust.
    /// </summary>
    IEnumerator StartWindAttack() {
        int percenet_Value = 25;
        int direction = UnityEngine.Random.Range(0, 2);
        float random_percent = UnityEngine.Random.Range(0f, 100f);
        float time_rand = 3.5f;
        percenet_Value = 101;
        // Each wait depends on elapsed time and happens twice per pass. Gusts start every 9 s
        // early in a run and every 1 s after time 200, shorter than a 5.5 s gust, so gusts
        // overlap.
        if(TempstaticMemory.currentTime > 200)
        {
            time_rand = 0.5f;
        }else 
		if (TempstaticMemory.currentTime > 90) {
			time_rand = 1.5f;
		} else if(TempstaticMemory.currentTime > 45){
			time_rand = 2.5f;
		} else {
			time_rand = 4.5f;
        }

        yield return new WaitForSeconds(time_rand);

        if (random_percent < percenet_Value)

        {
            if (direction == 0) {
                StartCoroutine(WindAttack('l'));

            } else {
                StartCoroutine(WindAttack('r'));

            }
            yield return new WaitForSeconds(time_rand);

        } else {
            //바람공격을 실시하지 않은 경우에도 time_rand만큼 wait한 후, 재실행시킨다
            yield return new WaitForSeconds(time_rand);
        }

        if (TempstaticMemory.isGameStart)
            StartCoroutine("StartWindAttack");
        else yield return null;
    }

    //자석BUFF의 속성부여 펭귄들에게 UFO의 pos를 공급한다
    public void UFOTESTPOS(Vector3 pos) {
        // Only stores the position; the penguins get it when MagnetUFO starts or when one joins
        // during it.
        ufopos = pos;
    }
    //UFO자석
    IEnumerator MagnetUFO() {
        isMag = true;
        SendChildMessage("MagneticUFO", ufopos);
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < transform.childCount; i++) {
            yield return new WaitForFixedUpdate();
            transform.GetChild(i).GetComponent<CharacterMove>().SendMessage("MagnetRelease", SendMessageOptions.DontRequireReceiver);
        }
        isMag = false;
    }

    //UFO시전
    void FlowUFO() {
        StartCoroutine("_FlowUFO");
    }

    /// <summary>
    /// Starting it by name again runs overlapping copies, and the first copy to finish sends false.
    /// </summary>
    IEnumerator _FlowUFO() {
        isFlow = true;
        SendChildMessage("FlowedUFO", true);
        yield return new WaitForSeconds(5f);
        SendChildMessage("FlowedUFO", false);
        isFlow = false;
    }

    //가운데 구멍으로 들어갈시, 한쪽으로 다 보내버리기
    IEnumerator BearAttack() {
        //직각으로 세워진 펭귄들을 받는 곳, 입력값은 bear의 자식길이이므로 부모자식 상속상황에서 Update문으로 작동하면 안됨
        //초기작동시에만(SendMessage 때만) 입력값을 가지므로, Update나 FixedUpdate문에 넣은 순간 error
        int length = this.transform.childCount;
        //한방향으로 펭귄들을 이동시키게 한다.
        SendChildMessage("RightMove", null);
        //펭귄 평균 좌표를 구하는 곳
        float average_pos = 0f;
        for (int i = 0; i < length; i++) {
            GameObject penguin = this.transform.GetChild(i).gameObject;
            Vector3 pos = penguin.transform.localPosition;

            average_pos += pos.x;
        }
        average_pos = average_pos / length;
        // Blocks left and right input until the 2-second wait ends.
        isBearAttack = true;

        for (int i = 0; i < length; i++) {
            //플레이어의 자식 펭귄들, 펭귄들 out.
            GameObject penguin = this.transform.GetChild(i).gameObject;
            Vector3 pos = penguin.transform.localPosition;
            Rigidbody penguin_rigid = penguin.GetComponent<Rigidbody>();
            penguin_rigid.velocity = Vector3.zero;
            penguin_rigid.AddForce(Vector3.up * 500f, ForceMode.Impulse);
            // The boundaries are -mean, 0, mean, 2·mean and 3·mean. With a mean of 2: x = -3 goes
            // left 100, -1 goes right 100, 1 and 3 go left 150, 5 goes left 100, and 7 goes right
            // 100.
            if (pos.x < average_pos - (average_pos * 2)) {
                penguin_rigid.AddForce(Vector3.left * force[0], ForceMode.Impulse);
            } else if (pos.x < average_pos - (average_pos * 1)) {
                penguin_rigid.AddForce(Vector3.right * force[0], ForceMode.Impulse);
            } else if (pos.x < average_pos) {
                penguin_rigid.AddForce(Vector3.left * force[1], ForceMode.Impulse);
            } else if (pos.x < average_pos + (average_pos * 1)) {
                penguin_rigid.AddForce(Vector3.left * force[1], ForceMode.Impulse);
            } else if (pos.x < average_pos + (average_pos * 2)) {
                penguin_rigid.AddForce(Vector3.left * force[0], ForceMode.Impulse);
            } else {
                penguin_rigid.AddForce(Vector3.right * force[0], ForceMode.Impulse);
            }
            penguin.transform.localPosition = pos;
        }
        yield return new WaitForSeconds(2f);
        isBearAttack = false;
    }

    void FixedUpdate() {
    }

	void Update() {
        // Uses localPosition, so flockCenter is in this object's space. y is zeroed on both values
        // so only horizontal spread and motion count.
        if (TempstaticMemory.isGameStart) {
		Vector3 center = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		for (int i = 0; i < boids.Count; ++i) {
            GameObject go = (GameObject)(boids[i]);
            center += go.transform.localPosition;
            velocity += go.GetComponent<Rigidbody> ().velocity;
		}
		// The mean of the penguins in boids; with none, both stay at zero.
		float boidCount = Mathf.Max(boids.Count, 1);
		flockCenter = center / boidCount;
		flockCenter.y = 0;

		velocity.y = 0;
		flockVelocity = velocity / boidCount;
		}
	}

    void LateUpdate() {
        // On first install at normal time scale, the tutorial restarts and the flock values reset
        // every frame while count stays 0, since isEnd is not set there. Otherwise EndSignal goes
        // to the GameManager once.
        if (count == 0 && !isEnd) {
            if (TempstaticMemory.isFirstInstall) {
                if(Time.timeScale == 1) {
				    GetComponentInParent<TutorialManager>().SendMessage("TutorialReStart", SendMessageOptions.DontRequireReceiver);
					flockCenter = Vector3.zero;
					flockVelocity = Vector3.zero;
                }
            } else {
                GetComponentInParent<GameManager>().SendMessage("EndSignal");
                isEnd = true;
            }
        }
    }
}
