using System.Timers;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Character move.
/// 캐릭터의 움직임을 관장하는 클래스
/// </summary>
public class CharacterMove : MonoBehaviour
{
	public const float initWindPower = 3500.0f; //초기 바람양(상수)
	bool arrest;
	private float weight = 1;
	private float drag;
	private float angularDrag = 0.05f;
	private Transform centerPositon;
	private Rigidbody characterRigid;
	public int special = -1;
	public string context = "Below is Penguin Status";
	private Vector3 leftFace = Vector3.zero;
	private Vector3 rightFace = new Vector3 (0, -180, 0);
	private bool leftWind;
	private bool rightWind;
	private Transform parent;
	
	private float angle_z;
	
	SpriteRenderer _sprite;
	private float _dynamicFriction;
	private float _staticFriction;
	Transform dive_Effect;
	
	Vector3 gatherPos;
	float gatherTime;
	public GameObject water_detect_effect;

	bool magnet;
	Vector3 magnetPos;

	float savedWindPower;
	float windAddPower;// 장비 착용시 침투수치
	public float windPower;// 실제 바람수치

	public float power = 40.0f;// 힘
	public float centerForce;// 이사할때 3번째 자리의 힘

	public float mass;//질량
	PhysicMaterial physicMat;// 수면 Material
	Collider coll;
	/// <summary>
	/// On enable.
	/// active되면 그 때마다 참조를 다시 잡는다.
	/// </summary>
	void OnEnable ()
	{
		characterRigid = GetComponent<Rigidbody> ();
		_sprite = transform.GetChild (0).FindChild ("penguin").GetComponent<SpriteRenderer> ();

		_sprite.sortingOrder = 1;
		
		dive_Effect = transform.FindChild ("Effects").FindChild ("jump_water");
		dive_Effect.transform.localPosition = new Vector3 (0, 1f, 0);
	}
	// Use this for initialization
	void Start ()
	{
		centerPositon = GameObject.Find ("CenterPosition").transform;
		gameObject.name = "Penguin";

		parent = transform.parent;
		characterRigid.mass = mass;
		
		// addWindPower waits 10 s, sets windPower from the game time, then starts itself again, so
		// it keeps running until this object is disabled. The int argument only counts the cycles.
		StartCoroutine ("addWindPower", 0); //코루틴으로 바람양 시간에 따라 증가

		physicMat = GetComponent<SphereCollider> ().material;
		
		_dynamicFriction = physicMat.dynamicFriction;
		_staticFriction = physicMat.staticFriction;

		// This 4000 holds only until the first addWindPower step, 10 s later, replaces it from the
		// time table.
		windPower = 4000.0f;
	}

	/// <summary>
	/// Lefts the move.
	/// 펭귄의 왼쪽 이동
	/// </summary>
	void LeftMove ()
	{
		transform.localEulerAngles = leftFace;
		// Before the first touch the push is 5% of power, e.g. 40 * 0.05 = 2 instead of 40.
		if(!TempstaticMemory.isFirstTouch){ // "First"Touch가 안되고 게임이 시작되면 처음에 펭귄 힘이 충분히 들어가지 않는다.
			characterRigid.AddForce (Vector3.left * power*0.05f, ForceMode.Impulse);
		}else {
			characterRigid.AddForce (Vector3.left * power, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Rights the move.
	/// 펭귄의 오른쪽 이동.
	/// </summary>
	void RightMove ()
	{
		if (angle_z < 0) {
			angle_z = 360 - angle_z;
		}

		transform.localEulerAngles = rightFace;
		if(!TempstaticMemory.isFirstTouch){
			characterRigid.AddForce (Vector3.right * power*0.05f, ForceMode.Impulse);
		}else {
			characterRigid.AddForce (Vector3.right * power, ForceMode.Impulse);
		}


	}

	/// <summary>
	/// Autos the move.
	/// 펭귄이 섬을 중심으로 이동히키는 턴이 올 때 자동으로 이동해주는 함수
	/// </summary>
	void AutoMove (bool _isLeftMove)
	{
		// centerForce rises in steps with game seconds, e.g. at 50 s it is 12.5. Before the first
		// touch it is 2 while time is 25 s or less.
		float currentTime = TempstaticMemory.currentTime; //게임의 현재 시간(1초에 1씩 증가.)
		if (currentTime > 70) {
			centerForce = 15.5f;
		} else if (currentTime > 55) {
			centerForce = 14f;
		} else if (currentTime > 40) {
			centerForce = 12.5f;
		} else if (currentTime > 25) {
			centerForce = 11f;
		} else {
			centerForce = 9;
			if(!TempstaticMemory.isFirstTouch){
				centerForce = 2;
			}
		}
		if (_isLeftMove) {
			characterRigid.AddForce (Vector3.left * centerForce, ForceMode.Impulse);
		} else {
			characterRigid.AddForce (Vector3.right * centerForce, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Fixeds the update.
	/// 펭귄의 움직임 업데이트.
	/// </summary>
	void FixedUpdate ()
	{
		// Wind is a continuous force added every physics step, while the moves are one-off
		// impulses.
		if (TempstaticMemory.isGameStart) {
			// 펭귄이 잡히지 않았을 때
			if (!arrest) {
				
				Vector3 position = transform.position;
				if (leftWind) { // 왼쪽 바람을 맞을 때
					characterRigid.AddForce (Vector3.left * windPower);
				} else if (rightWind) { // 오른쪽 바람을 맞을 때
					characterRigid.AddForce (Vector3.right * windPower);
				}
				if (magnet) { // UFO 자석: 빔의 x 쪽으로, 가까이서는 약하게
					characterRigid.AddForce (Vector3.right * Mathf.Clamp (magnetPos.x - position.x, -1f, 1f) * windPower);
				}

				// Below y -14 the sprite is drawn behind (order 0). OnEnable and hitting BoatBody
				// set it back to 1.
				if (position.y < -14f) {
					_sprite.sortingOrder = 0;
				}

				// Below y -36.5 the penguin is out of play. The effect is put back under Effects
				// and hidden before pooling, so it goes into the pool with the penguin.
				if (position.y < -36.5f) { // 물 끝
					SendMessageUpwards ("RemoveArrayList", gameObject, SendMessageOptions.DontRequireReceiver);
					SendMessageUpwards ("Die", SendMessageOptions.DontRequireReceiver);

					water_detect_effect.transform.parent = transform.FindChild ("Effects");
					water_detect_effect.transform.localPosition = new Vector3 (0, 1f, 0);
					water_detect_effect.SetActive (false);

					ObjectPool.getInstance ().PoolObject (gameObject);
				}
			} else { // 펭귄이 잡혔을 때
				// While caught, x is pinned to the parent and the penguin rises 10 units per
				// second. Time.deltaTime inside FixedUpdate returns the fixed step.
				Vector3 parentPosition = transform.parent.position;
				Vector3 position = transform.position;
				position.x = parentPosition.x;
				transform.position = position;
				transform.Translate (Vector3.up * Time.deltaTime*10f);
			}
		}
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// 트리거에 들어왔을 때.
	/// </summary>
	/// <param name="hit">Hit.</param>
	void OnTriggerEnter (Collider hit)
	{
		// Same sequence as leaving through the bottom of the water: leave the list, report Die,
		// then pool. Velocity is zeroed so the pooled object does not keep its speed.
		if (hit.gameObject.name == ("DieCharacterLine")) { // 왼쪽 오른쪽 사용자에게 끊김.
			SendMessageUpwards ("RemoveArrayList", gameObject, SendMessageOptions.DontRequireReceiver);
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			SendMessageUpwards ("Die", SendMessageOptions.DontRequireReceiver);
			ObjectPool.getInstance ().PoolObject (gameObject);
		}
		
		if (hit.gameObject.name.Equals ("Water")) { // 물에 떨어졌을 때 이펙트
			StartCoroutine ("effect_Display", "water");
		}
	}
	/// <summary>
	/// Ons the trigger stay.
	/// 트리거에 머물렀을 때.
	/// </summary>
	/// <param name="hit">Hit.</param>
	void OnTriggerStay (Collider hit)
	{
		if (hit.gameObject.name.Equals ("Water")) { // 물에 떨어졌을 때 이펙트
			StartCoroutine ("effect_Display", "water");
		}
	}

	/// <summary>
	/// Raises the collision enter event.
	/// 이벤트에 충돌했을 때
	/// </summary>
	/// <param name="hit">Hit.</param>
	void OnCollisionEnter (Collision hit)
	{
		string hitTargetName = hit.gameObject.name;
		if (hitTargetName.Equals ("BoatBody")) { // 배 들어갈 때 이펙트
			_sprite.sortingOrder = 1;
		}
		
		if (hit.gameObject.name.Equals ("UFO")) { // 우주선에 잡혔을 때
			// Uses the parent cached in Start, because a capture can change transform.parent.
			// UfoCatchFailed restores it from this cache.
			parent.SendMessage ("RemoveArrayList", gameObject, SendMessageOptions.DontRequireReceiver);
			StartCoroutine ("delayUFODie");
		}
	}
	
	/// <summary>
	/// Die and pooling come 0.2 s after the UFO hit, not at once.
	/// </summary>
	IEnumerator delayUFODie() {
		yield return new WaitForSeconds (0.2f);
		parent.SendMessage ("Die", SendMessageOptions.DontRequireReceiver);
		ObjectPool.getInstance ().PoolObject (gameObject);
	}

	/// <summary>
	/// Effect_s the display.
	/// 이벤트 표시.
	/// </summary>
	/// <returns>The display.</returns>
	IEnumerator effect_Display ()
	{
		// The effect is moved to the root for 1 s so it stays where it is while the penguin moves,
		// then goes back under Effects.
		water_detect_effect.transform.parent = transform.root;
		water_detect_effect.SetActive (true);

		yield return new WaitForSeconds (1f);
		water_detect_effect.transform.parent = transform.FindChild ("Effects");
		water_detect_effect.SetActive (false);
	}

	/// <summary>
	/// Lefts the wind attack.
	/// 왼쪽에서 바람이 불어왔을 때
	/// </summary>
	/// <param name="isStorm">If set to <c>true</c> is storm.</param>
	void LeftWindAttack (bool isStorm)
	{
		leftWind = true;
		if (isStorm) {
			// Keeps windPower so the matching End call restores it. Any change addWindPower makes
			// during the storm is overwritten at that point.
			savedWindPower = windPower; //windPower 저장
			windPower *= 1f;
		}
	}
	
	void RightWindAttack (bool isStorm)
	{
		rightWind = true;
		
		if (isStorm) {
			savedWindPower = windPower;
			windPower *= 1f;
		}
	}
	
	void EndLeftWindAttack (bool isStorm)
	{
		leftWind = false;
		if (isStorm) {
			windPower = savedWindPower;
		} 
	}
	
	void EndRightWindAttack (bool isStorm)
	{
		rightWind = false;
		if (isStorm) {
			windPower = savedWindPower;
		}
	}
	
	/// <summary>
	/// Magnetic UFO: pulled toward the beam's x until MagnetRelease.
	/// </summary>
	void MagneticUFO (Vector3 beamPos)
	{
		magnet = true;
		magnetPos = beamPos;
	}

	void MagnetRelease ()
	{
		magnet = false;
	}

	/// <summary>
	/// Flow UFO: floats free of gravity while true.
	/// </summary>
	void FlowedUFO (bool isFlow)
	{
		characterRigid.useGravity = !isFlow;
	}

	void UfoCatchProcess ()
	{
		// Kinematic stops physics from moving the body, so FixedUpdate moves it by hand while
		// arrest is true.
		arrest = true;
		transform.Rotate (Vector3.zero);
		characterRigid.velocity = Vector3.zero;
		characterRigid.isKinematic = true;
	}

	/// <summary>
	///  잡히지 않았을 때
	/// </summary>
	void UfoCatchFailed ()
	{
		transform.parent = parent;
		arrest = false;
		characterRigid.isKinematic = false;
	}
	/// <summary>
	/// Adds the wind power.
	/// </summary>
	public void _addWindPower(){
		StartCoroutine ("addWindPower", 0);
	}
	/// <summary>
	/// Adds the wind power.
	/// 바람 세기 보정값.
	/// </summary>
	IEnumerator addWindPower (int value)
	{
		yield return new WaitForSeconds (10f);
		float currentTime = TempstaticMemory.currentTime;
		// Steps by game seconds, e.g. 45 s gives 4600 and 120 s or more gives 7500.
		if (currentTime < 20) {
			windPower = 3000f;
		} else if (currentTime < 40) {
			windPower = 3700f;
		} else if (currentTime < 60) {
			windPower = 4600f;
		} else if (currentTime < 80) {
			windPower = 5400f;
		} else if (currentTime < 100) {
			windPower = 5800f;
		} else if (currentTime < 120) {
			windPower = 6400f;
		} else {
			windPower = 7500f;
		}
		StartCoroutine ("addWindPower", ++value);
	}

	/// <summary>
	/// Specials the clear.
	/// 특수능력 초기화.
	/// </summary>
	void SpecialClear ()
	{ 
		// Base wind is 3500 plus windAddPower. power and mass go back to 40 and 490.
		windPower = initWindPower + windAddPower;
		power = 40f;
		mass = 490f;
		characterRigid.mass = mass;
	}
	
	/// <summary>
	/// Frictions the buff.
	/// 마찰력 증가.
	/// </summary>
	/// <param name="amount">Amount.</param>
	void FrictionBuff (float amount)
	{
		// Each amount unit adds 10%, e.g. amount 3 gives friction * 1.3, also to the values
		// OriginMaterialReturn restores. It may come before Start, which reads the buffed values.
		physicMat = GetComponent<SphereCollider> ().material;
		physicMat.dynamicFriction = _dynamicFriction = physicMat.dynamicFriction * (1 + 0.1f * amount);
		physicMat.staticFriction = _staticFriction = physicMat.staticFriction * (1 + 0.1f * amount);
	}

	/// <summary>
	/// Winds the power buff.
	/// 바람의 힘 감소.
	/// </summary>
	/// <param name="amount">Amount.</param>
	void WindPowerBuff (float amount)
	{
		// Each amount unit takes 10% off, e.g. amount 2 gives windPower * 0.8.
		windPower *= 1 - 0.1f * amount;
	}
	
	/// <summary>
	/// Speeds the buff.
	/// 스피드 증가.
	/// </summary>
	/// <param name="amount">Amount.</param>
	void SpeedBuff (float amount)
	{
		// Each unit adds 10%, e.g. amount 3 turns power 40 into 52.
		power *= 1 + 0.1f * amount; 
	}
	
	/// <summary>
	/// Weights the buff.
	/// 무게 증가.
	/// </summary>
	/// <param name="amount">Amount.</param>
	void WeightBuff (float amount)
	{
		// The field has no effect alone, so the rigidbody mass is set again from it.
		mass *= 1 + 0.1f * amount;
		characterRigid.mass = mass;
	}
	
	/// <summary>
	/// Snows the effect.
	/// 얼음판 타입 끌려가는 블락(눈속성을 머금은 얼음).
	/// </summary>
	void SnowEffect ()
	{
		// This edits the collider's material itself. OriginMaterialReturn restores the friction
		// values read in Start. Calling this twice multiplies by 49.
		physicMat.dynamicFriction *= 7f;
		physicMat.staticFriction *= 7f;
	}
	
	/// <summary>
	/// Rains the effect.
	/// 빙판타입 미는 블락(비속성을 머금은 얼음).
	/// </summary>
	void RainEffect ()
	{
		physicMat.dynamicFriction = 0;
		physicMat.staticFriction = 0;
	}
	
	/// <summary>
	/// Origins the material return.
	/// 물리적 재질 원래대로 돌려주기.(수면)
	/// </summary>
	void OriginMaterialReturn ()
	{
		physicMat.staticFriction = _staticFriction;
		physicMat.dynamicFriction = _dynamicFriction;
	}

}
