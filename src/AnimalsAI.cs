/*
 * Runs a wandering animal as a state machine. Update dispatches on CurrentState, each Enter method
 * sets animator parameters and the state, and each Update method advances a timer or movement
 * until it calls the next Enter. Idle waits MaxIdleTime before walking to a random floor point
 * around Parent, and a Player collision plays a hit before returning to Idle. EnterInvisible,
 * called from outside, deactivates the object after MaxInvisibleTime.
 */
using UnityEngine;

public class AnimalsAI : MonoBehaviour
{
    public enum AIState
    {
        Idle,
        Move,
        Hit,
        Invisible,
        Death
    }

    public AIState CurrentState;
    public Transform Parent;
    public Material[] SkinList;
    public float MoveSpeed = 5f, MoveAreaX, MoveAreaZ;
    public float MaxIdleTime = 8f;
    public bool IsRandomSkin;
    public AudioClip HitClip;

    private Vector3 TargetPos = Vector3.zero, SetVec = Vector3.zero;
    private CharacterController CharaSet;
    private Animator Aniset;
    private SkinnedMeshRenderer MeshRender;
    private float IdleTime, DeathTime;
    private float MaxInvisibleTime = 5f, InvisibleTime;

    void Awake()
    {
        // Taken before the first OnEnable, which sets the random skin.
        MeshRender = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        //初始為Idle
        CurrentState = AIState.Idle;
        //抓取Component
        CharaSet = GetComponent<CharacterController>();
        Aniset = GetComponent<Animator>();
    }

    /// <summary>
    /// Aniset is still null on the first enable because Start runs after OnEnable, so only later
    /// re-enables reset the animal to Idle here.
    /// </summary>
    private void OnEnable()
    {
        if (Aniset)
            EnterIdle();

        if (IsRandomSkin)
            if (MeshRender)
                MeshRender.material = SkinList[Random.Range(0, SkinList.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        switch (CurrentState)
        {
            case AIState.Idle:
                UpdateIdle();
                break;
            case AIState.Move:
                UpdateMove();
                break;
            case AIState.Hit:
                UpdateHit();
                break;
            case AIState.Invisible:
                UpdateInvisible();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 進入Idle狀態
    /// </summary>
    public void EnterIdle()
    {
        IdleTime = 0f;
        Aniset.SetFloat("MoveSpeed", 0);
        //Animtor 的Idle播放
        Aniset.SetTrigger("Idle");
        //進入Idle
        CurrentState = AIState.Idle;
    }

    /// <summary>
    /// Idle 更新
    /// </summary>
    void UpdateIdle()
    {
        //IdleTime過久 則移動
        IdleTime += Time.deltaTime;
        if (IdleTime >= MaxIdleTime)
        {
            EnterMove();
        }
    }

    /// <summary>
    /// 進入移動
    /// </summary>
    private void EnterMove()
    {
        //用亂數選中場地內的動物可以前進的地方
        float X = Parent.transform.position.x + Random.Range(-MoveAreaX / 2, MoveAreaX / 2), Z = Parent.transform.position.z + Random.Range(-MoveAreaZ / 2, MoveAreaZ / 2), Y = Parent.transform.position.y + 10;
        // X and Z are uniform within a MoveAreaX by MoveAreaZ box centred on Parent, e.g. Parent x
        // 0 and MoveAreaX 20 give X between -10 and 10; starting 10 above Parent lets the ray come
        // down onto the ground.
        Vector3 CheckVec = new Vector3(X, Y, Z);
        RaycastHit Hit;

        // The 50-unit downward ray sees only the Default layer and must land on a Floor-tagged
        // collider, otherwise EnterIdle restarts the timer and a full MaxIdleTime passes before
        // the next try.
        if (Physics.Raycast(CheckVec, Vector3.down, out Hit, 50, 1 << LayerMask.NameToLayer("Default")) && Hit.collider.CompareTag("Floor"))
        {
            TargetPos = Hit.point;

            //判斷走走停停的兩種狀態(一般/慢走)
            if (Random.Range(0, 2) == 0)
            {
                // Integer Random.Range excludes its top value, so each speed has an even chance;
                // this animator float also scales the walking speed in UpdateMove.
                Aniset.SetFloat("MoveSpeed", 1f);
            }
            else
            {
                Aniset.SetFloat("MoveSpeed", 0.4f);
            }

            CurrentState = AIState.Move;
        }
        else
        {
            EnterIdle();
        }
    }
    /// <summary>
    /// 更新移動
    /// </summary>
    void UpdateMove()
    {
        // Arrival uses full 3D distance, while steering below ignores height.
        if (Vector3.Distance(transform.position, TargetPos) <= 0.5f)
        {
            //如果到目的地 進入Idle
            EnterIdle();
        }
        else
        {
            //移動至目標地
            Vector3 DirVec = (IgnoreY(TargetPos) - IgnoreY(transform.position)).normalized;

            // Turns a tenth of the way toward the target each frame instead of snapping.
            transform.forward = Vector3.LerpUnclamped(transform.forward, DirVec, .1f);
            // SimpleMove takes a per-second velocity and applies gravity, e.g. slow walk 0.4 times
            // MoveSpeed 5 gives 2 units per second.
            CharaSet.SimpleMove(transform.forward * Aniset.GetFloat("MoveSpeed") * MoveSpeed);
        }
    }

    /// <summary>
    /// 忽略Y軸的計算
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    Vector3 IgnoreY(Vector3 pos)
    {
        // Vector3 is a struct, so each call returns a copy and the two results in UpdateMove do
        // not overwrite each other.
        SetVec.Set(pos.x, 0, pos.z);
        return SetVec;
    }

    /// <summary>
    /// 碰撞進入此function
    /// </summary>
    /// <param name="col"></param>
    void OnCollisionEnter(Collision col)
    {
        if (CurrentState == AIState.Death)
            return;

        if (col.collider.CompareTag("Player"))
        {
            EnterHit();
        }
    }

    /// <summary>
    /// 進入Hit
    /// </summary>
    void EnterHit()
    {
        // UpdateHit keeps this state until the Get_Hit animation is finished.
        Aniset.SetFloat("MoveSpeed", 0);
        CurrentState = AIState.Hit;
        Aniset.SetTrigger("Hit");
        //物件碰撞時的音效
        AudioManager.Instance.PlaySound(HitClip, true);
    }

    /// <summary>
    /// Hit更新
    /// </summary>
    void UpdateHit()
    {
        //如果Hit還沒被Animator取用，或動畫是(或正轉入)Get_Hit 則保持為Hit
        if (Aniset.GetBool("Hit") || Aniset.GetCurrentAnimatorStateInfo(0).IsName("Get_Hit") || Aniset.GetNextAnimatorStateInfo(0).IsName("Get_Hit"))
            return;
        else//不是get_hit 則回Idle
            EnterIdle();
    }

    void EnterDeath()
    {
        Aniset.SetTrigger("Death");
        DeathTime = 0f;
    }

    void UpdateDeath()
    {
        DeathTime += Time.deltaTime;
        if (DeathTime >= 5f)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// 進入看不見狀態
    /// </summary>
    public void EnterInvisible()
    {
        InvisibleTime = 0;
        // The speed is only written while the animator is active and enabled.
        if (Aniset.isActiveAndEnabled)
        {
            Aniset.SetFloat("MoveSpeed", 0);
        }
        CurrentState = AIState.Invisible;
    }
    /// <summary>
    /// 看不見更新
    /// </summary>
    void UpdateInvisible()
    {
        InvisibleTime += Time.deltaTime;
        if (InvisibleTime >= MaxInvisibleTime)
        {
            // OnEnable also calls EnterIdle when the object is reactivated.
            CurrentState = AIState.Idle;
            gameObject.SetActive(false);
        }
    }
}
