/*
 * Bobs the ice island up and down on a sine wave each physics step, picks which island variant is
 * shown, and breaks that island apart piece by piece. setActiveIceLand has to run first, because
 * it sets the active island, the piece name prefix and the stage limit that removeIce reads.
 * removeIce drops one numbered piece group and hides it after 20 seconds, or lets the island's
 * final chunk fall once the limit is reached. FixedUpdate starts a temporary attack swing when
 * _isAttack is set and shows the dive effect when check is set. Otherwise it sets the bob
 * amplitude and speed from the elapsed game time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class IceControl : MonoBehaviour {
    /// <summary>
    /// Name prefix of the active island's numbered piece groups. A two-digit stage is appended, so
    /// stage 2 on ice_04 looks for "ice_04_piece_02".
    /// </summary>
    private string piecePrefix = string.Empty;
    /// <summary>
    /// Stage value meaning no piece limit. removeIce treats a stage equal to it, or equal to the
    /// island's limit, as the final step.
    /// </summary>
    private const int endStage = -1;

    public bool isUp = true;
    public float _time = 0.5f;
    /// <summary>
    /// Lets only one dive effect show at a time; EffectDisplayer sets it back to true 0.2 seconds
    /// after spawning a copy.
    /// </summary>
    private bool oneEffectTrigger = true;
    private int stageIceLand;
    private GameObject activatedIceland;

    public bool _isAttack = false;
    public GameObject dive_effect;

    public bool check = false;

    //각속도 계산을 위한 회전 변수.
    private float move_Y;
    public float y_max;

    /// <summary>
    /// While true, FixedUpdate skips its time table, so the boosted values from iceAttack or
    /// iceStormEffect are not overwritten.
    /// </summary>
    private bool iceAttackTest = false;

    void Start() {

    }

    /// <summary>
    /// Choices are made from the found child's own name. ice_01, ice_02, ice_04 and ice_06 stop
    /// piece removal at stage 3. The others keep endStage, and for them stage &lt; stageIceLand
    /// never holds for a stage of zero or more. An unmatched name still gets the ice_01 prefix.
    /// </summary>
    public void setActiveIceLand(string name) {

        // 해당 맵에서 섬을 지칭하는 이름의 Object 활성화.
        this.activatedIceland = transform.FindChild(name).gameObject;
        this.activatedIceland.SetActive(true);
        name = this.activatedIceland.name;
        stageIceLand = endStage;
        if (name == "ice_01") {

            this.piecePrefix = "ice_01_piece_";
            stageIceLand = 3;

        } else if (name == "ice_02") {

            this.piecePrefix = "ice_02_piece_";
            stageIceLand = 3;

        } else if (name == "ice_03") {

            this.piecePrefix = "ice_03_piece_";

        } else if (name == "ice_04") {

            this.piecePrefix = "ice_04_piece_";
            stageIceLand = 3;

        } else if (name == "ice_05") {

            this.piecePrefix = "ice_05_piece_";

        } else if (name == "ice_06") {

            this.piecePrefix = "ice_06_piece_";
            stageIceLand = 3;

        } else if (name == "ice_07") {

            this.piecePrefix = "ice_07_piece_";

        } else {
            this.piecePrefix = "ice_01_piece_";
        }
    }

    /// <summary>
    /// With a limit of 3, stages 0 to 2 drop the groups "_00" to "_02", and stage 3 drops the final
    /// chunk. A stage above 3 changes nothing. Stage -1 always goes to the final-chunk branch.
    /// </summary>
    public void removeIce(int stage) {

        Debug.Log("Ice Stage : " + stage);
        
        if (stage == stageIceLand || stage == endStage) {
            // The final chunk only falls while a run is going, but the call returns in either case
            // without touching any pieces.
            if (TempstaticMemory.isGameStart) {
                string finalIceName = activatedIceland.name + "_final";
                GameObject finalIce = activatedIceland.transform.FindChild(finalIceName).gameObject;

                Rigidbody finalIceRigid = finalIce.AddComponent<Rigidbody>();
                finalIceRigid.drag = 1.0f;
                finalIceRigid.useGravity = true;
            }
            return;
        }
        if (stage < stageIceLand) {
            // The "0#" format pads to two digits: stage 4 becomes "04", and stage 12 stays "12".
            string iceName = piecePrefix + (stage.ToString("0#"));
            GameObject iceStage = activatedIceland.transform.FindChild(iceName).gameObject;
            // Moving the group under the GameManager detaches it from this object, so the bobbing
            // no longer moves the pieces while they fall.
            iceStage.transform.parent = transform.root.FindChild("GameManager");
            for (int i = 0; i < iceStage.transform.childCount; i++) {
                GameObject iceObj = iceStage.transform.GetChild(i).gameObject;
                Collider col = iceObj.GetComponent<MeshCollider>();
                // Trigger colliders do not collide physically, so the falling pieces pass through
                // other colliders instead of landing on them.
                col.isTrigger = true;
                Rigidbody rigid = iceObj.AddComponent<Rigidbody>();
                rigid.useGravity = true;
                rigid.drag = 1.0f;
                col.isTrigger = true;
                rigid.useGravity = true;
            }
            // The group is only deactivated after 20 seconds, not destroyed.
            StartCoroutine(ice_disappear(iceStage));
        }

    }

    IEnumerator ice_disappear(GameObject obj) {
        yield return new WaitForSeconds(20f);
        obj.SetActive(false);
    }

    void mineFinalAttack() {

    }

    /// <summary>
    /// Doubles the bob speed for 10 seconds and then restores the speed it saw at the start.
    /// Amplitude is not changed.
    /// </summary>
    IEnumerator iceStormEffect() {
        iceAttackTest = true;
        float prev_time = _time;
        _time = _time * 2;
        yield return new WaitForSeconds(10f);
        _time = prev_time;
        iceAttackTest = false;
    }

    /// <summary>
    /// Setting move_Y to 0 restarts the sine at its midpoint. Amplitude and speed then grow by 1.75
    /// for 1.25 seconds; for example, 0.4 and 0.6 become 0.7 and 1.05.
    /// </summary>
    IEnumerator iceAttack() {

        float prev_y_max = y_max;
        float prev_time = _time;
        move_Y = 0;
        y_max = y_max * 1.75f;
        _time = _time * 1.75f;
        iceAttackTest = true;
        yield return new WaitForSeconds(1.25f);
        iceAttackTest = false;
        y_max = prev_y_max;
        _time = prev_time;
    }


    /// <summary>
    /// Clones the prefab, mirrors it on x half the time, and places it at a fixed spot. It reopens
    /// the effect gate after 0.2 seconds and destroys the clone after 0.4 seconds.
    /// </summary>
    IEnumerator EffectDisplayer(GameObject go) {
        GameObject effect = Instantiate(go, go.transform.position, Quaternion.identity) as GameObject;
        if (Random.Range(0, 2) == 0) {
            effect.transform.localScale = new Vector3(10f, 10f, 10f);
        } else {
            effect.transform.localScale = new Vector3(-10f, 10f, 10f);
        }
        Quaternion rot = Quaternion.Euler(new Vector3(0, 0, 0));
        effect.transform.localRotation = rot;
        effect.transform.localPosition = new Vector3(-7.783f, -1.830f, 1.77352f);

        effect.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        oneEffectTrigger = true;
        yield return new WaitForSeconds(0.2f);
        Destroy(effect);
    }

    void FixedUpdate() {
        if (_isAttack) {
            // _isAttack works as a one-shot request: clearing it right after starting means each
            // set gives one attack.
            StartCoroutine("iceAttack");
            _isAttack = false;
        }
        if (TempstaticMemory.isGameStart) {
            //각도를 증가 시키면서 계속 더한다. Update문을 기준은 정밀도가 떨어지니, 60FPS단위의 시간을 기준으로 한다.
            move_Y += Time.fixedDeltaTime * _time;
            //사인값은 ±1 사이를 왕복하므로 진폭은 미리 정해둔 값으로 구한다.
            Vector3 temp = transform.localPosition;
            // move_Y grows by _time per second, and sin(π·move_Y) repeats every 2 units of it.
            // With _time 0.5, one full bob takes 4 seconds, and the height swings between -y_max
            // and +y_max.
            temp.y = Mathf.Sin(move_Y * Mathf.PI) * y_max;
            transform.localPosition = temp;

            // Near the bottom of a bob a check is dropped, so a check in that frame shows no dive
            // effect.
            if (temp.y < -0.49f && check) {
                // Reachable only when y_max is above 0.49, which means time 50 and later in the
                // table below, or during an attack.
                check = false;
            }

            if (check) {
                if (oneEffectTrigger) {
                    oneEffectTrigger = false;
                    StartCoroutine("EffectDisplayer", dive_effect);
                }
                check = false;
            }

            // Under 20 gives amplitude 0.3 at speed 0.5. Under 50 gives 0.4 and 0.6, under 70
            // gives 0.5 and 0.7, and later times give 0.6 and 0.95. These values are written every
            // step.
            if (!iceAttackTest) {
                if (TempstaticMemory.currentTime < 20) {
                    y_max = 0.3f;
                    _time = 0.5f;
                } else if (TempstaticMemory.currentTime < 50) {
                    y_max = 0.4f;
                    _time = 0.6f;
                } else if (TempstaticMemory.currentTime < 70) {
                    y_max = 0.5f;
                    _time = 0.7f;
                } else {
                    y_max = 0.6f;
                    _time = 0.95f;
                }
            }

        }


    }
}
