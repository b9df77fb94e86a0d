/*
 * Moves a Rigidbody character from the active InControl device: the left stick turns the body
 * about Y and drives it along its forward axis, and buttons fire a jump and two attacks through
 * Animator parameters. Update reads button presses, runs a grid of downward line casts to decide
 * whether the character is grounded, integrates the hand-managed vertical speed velocityCurrent
 * and applies turning. FixedUpdate adds buoyancy while IsInWater is set, then Move writes
 * rig.velocity, overwriting its vertical part with velocityCurrent whenever out of water. The
 * grounded flag is kept in the serializable DetermineGround instance and gates both Jump and the
 * fall-speed limit. Both loops do nothing while the shared PlayerPrefsKey state is Agent.
 */
using UnityEngine;

/// <summary>
/// 完美跳动画控制器
/// </summary>
public class PlayerMove : MonoBehaviour
{
    [Header("Speed ----------")]
    public float velocity = 10f;                       //奔跑速度
    [HideInInspector]
    public float onWallvelocity = 5f;
    public float jumpVelocity = 5f;                    //跳跃速度
    [SerializeField]
    float velocityLimit = -8f;                         //限制下降速度
    [SerializeField]
    public float velocityLimitMax = -8f;               //最大下降速度
    [SerializeField]
    public float velocityLimitMin = -0.5f;             //落地下降速度
    [HideInInspector]
    public float jumpDecrease = 2f;                    //跳跃加速度

    /// <summary>
    /// Positive is upward; out of water Move copies it into rig.velocity.y each physics step.
    /// </summary>
    public float velocityCurrent;                      //当前竖直速度

    [Header("JudgeValue -----------")]
    public bool IsJump = false;                        //是否跳
    /// <summary>
    /// Only read here; when true, buoyancy is applied, forward speed drops to a fifth and vertical
    /// speed is left to the Rigidbody.
    /// </summary>
    public bool IsInWater = false;

    public int JumpCount = 0;

    /// <summary>
    /// Set by OnCollisionStay for any contact, ground included, and used by Move to stop forward
    /// motion during a jump.
    /// </summary>
    public bool IsForwardCollision = false;        //是否存在障碍物

    [Header("Water -----------")]
    public float waterLevel = 0f;        //水面位置
    /// <summary>
    /// Depth range over which buoyancy rises from zero at the surface to full gravity-cancelling
    /// strength.
    /// </summary>
    public float floatHeight = 2f;       //浮高度
    /// <summary>
    /// Multiplies the Rigidbody's vertical speed, which is subtracted from the buoyancy factor to
    /// damp bobbing.
    /// </summary>
    public float bounceDamp = 3f;       //浮力值
    public float idleTime = 0f;
    /// <summary>
    /// Local offset from the transform at which the buoyant force is applied.
    /// </summary>
    public Vector3 buoyancyCentreOffset = new Vector3();
    private Vector3 actionPoint = Vector3.zero;
    private Vector3 uplift = Vector3.zero;

    [Header("Effect ----------")]
    public GameObject DustJump;                    //跳起烟雾
    public GameObject DustDoubleJump;              //二级跳烟雾

    [Header("Audio -----------")]
    public AudioSource AudioSet;
    // 声音插件
    public AudioClip MoveClip;
    //移动
    public AudioClip JumpClip;
    //跳跃
    public AudioClip AttackClip;
    //攻击

    [HideInInspector]
    public Animator playerAnimator;                //动画控制器
    Rigidbody rig;                                 //刚体

    /// <summary>
    /// May be null when the scene has no TextureManager; Move checks before use.
    /// </summary>
    TextureManager SelectManager;                  //第一步选择，是否隐藏
    // Start is called before the first frame update
    void Start()
    {
        playerAnimator = GetComponent<Animator>();             //初始化动画控制器
        rig = GetComponent<Rigidbody>();                       //初始化刚体
        SelectManager = FindObjectOfType<TextureManager>();
    }

    public Vector3 MoveVec;                       //移动向量
    float forceFactor;                    //浮力系数

    void FixedUpdate()
    {
        // While another system drives the character, no buoyancy or velocity is written.
        if (PlayerPrefsKey.CurrentState == PlayerPrefsKey.PlayerState.Agent)
        {
            return;
        }

        var inputDevice = InControl.InputManager.ActiveDevice;
        var h = inputDevice.LeftStick.X;
        var v = inputDevice.LeftStick.Y;

        if (IsInWater)
        {
            actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
            // With waterLevel 0 and floatHeight 2, a point at y = 1 gives 0.5, at y = 2 gives 0
            // and no force, and at y = -1 gives 1.5.
            forceFactor = 1f - (actionPoint.y - waterLevel) / floatHeight;

            if (forceFactor > 0f)
            {
                // Example: gravity (0, -9.81, 0), forceFactor 0.5 and vertical speed 0.1 with
                // bounceDamp 3 give 9.81 * (0.5 - 0.3) ≈ 1.96 upward.
                uplift = -Physics.gravity * (forceFactor - rig.velocity.y * bounceDamp);
                rig.AddForceAtPosition(uplift, actionPoint);
            }
        }

        //执行移动
        Move(h, v);
    }

    private float m_TurnAmount;

    void Update()
    {
        if (PlayerPrefsKey.CurrentState == PlayerPrefsKey.PlayerState.Agent)
        {
            return;
        }

        // Runs before input so Jump and JumpSpeed see this frame's grounded flag.
        DetermineGroundedState();

        var inputDevice = InControl.InputManager.ActiveDevice;
        var h = inputDevice.LeftStick.X;
        var v = inputDevice.LeftStick.Y;

        // WasPressed is true only on the frame of the press, so buttons are read here rather than
        // in FixedUpdate; Action1 wins over Action2 in the same frame, while Action3 is checked
        // separately.
        if (inputDevice.Action1.WasPressed)
            Jump(1f);
        else if (inputDevice.Action2.WasPressed)
            Attack(1);
        if (inputDevice.Action3.WasPressed)
            Attack(2);

        //检查跳跃
        if (!IsInWater)
        {
            // In water velocityCurrent stays frozen because Move ignores it there.
            JumpSpeed();
        }

        if (h != 0 || v != 0)
        {
            // Only the horizontal stick turns the body; vertical input is handled by Move.
            m_TurnAmount = h;
            ApplyExtraTurnRotation();
        }
    }

    // 设置移动动画的过渡
    void SetMoveAni(float Speed)
    {
        // MoveSpeed is forced to 0 while a jump is flagged or the base layer is in the Jump state,
        // so running blends don't play in the air.
        if (IsJump || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
        {
            playerAnimator.SetFloat("MoveSpeed", 0);
            return;
        }
        playerAnimator.SetFloat("MoveSpeed", Speed);
    }

    /// <summary>
    /// 执行移动
    /// </summary>
    /// <param name="h">横轴</param>
    /// <param name="v">纵轴</param>
    void Move(float h, float v)
    {
        if (h != 0 || v != 0)                                       // 是否有移动值传入
        {
            if (SelectManager)
            {
                SelectManager.HideAllButton();
            }
            // Inside a ±0.02 dead zone on v, the blend uses |h| (h = -0.7 gives 0.7); otherwise it
            // uses v as is, so v = -0.5 gives -0.5.
            if (v <= 0.02f && v >= -0.02f)                          // 转身选择左右方向动画
            {
                if (h < 0)
                {
                    SetMoveAni(-h);
                }
                else
                {
                    SetMoveAni(h);
                }
            }
            else                                                 //选择之前或之后的动作
            {
                SetMoveAni(v);
            }

            // During a jump any contact cancels forward motion, keeping the body from being pushed
            // into what it touches.
            if (IsJump && IsForwardCollision)                    // 是否存在障碍物
            {
                MoveVec = Vector3.zero;
            }
            else
            {
                if (IsInWater)
                {
                    // In water forward speed is a fifth: velocity 10 gives 2.
                    MoveVec = transform.forward * v * velocity * 0.2f;
                }
                else
                {
                    MoveVec = transform.forward * v * velocity;             // 获得移动向量
                }
            }

            if (IsInWater)
            {
                // Keeps the physics-driven vertical speed so buoyancy from FixedUpdate is not
                // overwritten.
                MoveVec.y = rig.velocity.y;
            }
            else
            {
                MoveVec.y = velocityCurrent;
            }

            rig.velocity = MoveVec;                                 // 移动

        }
        else
        {
            // 没有输入值则让它落地,否则在空中会一直漂浮
            MoveVec.Set(0, velocityCurrent, 0);
            // With no input, horizontal speed is zeroed; out of water the vertical speed still
            // comes from velocityCurrent so the character keeps falling or settling.
            if (IsInWater)
            {
                MoveVec.y = rig.velocity.y;
            }
            rig.velocity = MoveVec;

            SetMoveAni(0);                                         // 设置移动动画的过渡
        }

        playerAnimator.SetBool("InWater", IsInWater);
    }

    void ApplyExtraTurnRotation()
    {
        // Help the character turn faster (this is in addition to root rotation in the animation)
        float turnSpeed = Mathf.Lerp(50f, 100f, 5);
        // Mathf.Lerp clamps its third argument to 1, so turnSpeed is always 100; full stick (h =
        // 1) turns 100 degrees per second.
        transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    // Buttton Event
    public bool IsCanJump()
    {
        // True only when grounded and no jump is in progress, the same condition Jump checks.
        if (GroundedData.currentlyCollision && IsJump == false)
        {
            return true;
        }
        return false;
    }

    void JumpSpeed()
    {
        // Grounded selects the gentle floor (-0.5), airborne the fall limit (-8 by default).
        if (GroundedData.currentlyCollision)
        {
            velocityLimit = velocityLimitMin;
        }
        else
        {
            velocityLimit = velocityLimitMax;
        }

        if (velocityCurrent > velocityLimit && IsJump == true)
        {
            // With jumpVelocity 5 and jumpDecrease 3 the speed drops 15 per second, so a jump
            // starting at 5 reaches -8 after about 0.87 s.
            velocityCurrent -= Time.deltaTime * jumpVelocity * jumpDecrease;
        }
        else
        {
            if (GroundedData.currentlyCollision)
            {
                // Outside the jump decay, speed eases toward the limit: 5 * dt of the gap per
                // frame on the ground, 2 * dt in the air.
                velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 5);
            }
            else
            {
                velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 2);
            }
        }
    }

    public void Jump(float speedValue)
    {
        if (IsJump == false && GroundedData.currentlyCollision)
        {
            IsJump = true;
            // speedValue scales the takeoff speed; Update passes 1, giving jumpVelocity (5).
            velocityCurrent = jumpVelocity * speedValue;
            jumpDecrease = 3;
            AudioSet.PlayOneShot(JumpClip);                                        // 播放跳跃音效
            playerAnimator.SetTrigger("Jump");                                     // 播放跳跃动画

            // Recorded so DetermineGroundedState can ignore ground hits during the first 0.2 s
            // after takeoff.
            jumpTime = Time.time;
        }
    }

    //--------------------------
    // 攻击
    //---------------
    void Attack(int type)
    {
        // No new attack starts while the current or upcoming base-layer state carries the Attack
        // tag.
        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || playerAnimator.GetNextAnimatorStateInfo(0).IsTag("Attack"))
            return;

        // Type 1 fires the Attack trigger; any other value fires AttackDown, both with the same
        // sound.
        if (type == 1)
        {
            AudioSet.PlayOneShot(AttackClip);                      // 播放攻击音效
            playerAnimator.SetTrigger("Attack");
        }
        else
        {
            AudioSet.PlayOneShot(AttackClip);                      // 播放攻击音效
            playerAnimator.SetTrigger("AttackDown");
        }
    }
    //--------------------------
    // 确定地面状态
    //---------------
    public DetermineGround GroundedData;
    float jumpTime;
    /// <summary>
    /// Casts 15 vertical lines in a 5 x 3 grid around a point shifted forward by CenterOffset:
    /// forward offsets of -2, -1, 0, 1 and 2 times maxGroundedRadius, and side offsets of -2, 0 and
    /// 2 times maxGroundedRadius2. Each runs from maxGroundedHeight above along transform.up to
    /// maxGroundedDistance below along world down; with the defaults the grid spans ±0.4 forward
    /// and ±0.4 sideways. The || chain stops at the first hit.
    /// </summary>
    void DetermineGroundedState()
    {
        RaycastHit hit;
        Vector3 Pos = transform.position + transform.forward * GroundedData.CenterOffset;

        GroundedData.maxGroundedHeight2 = transform.up * GroundedData.maxGroundedHeight;
        GroundedData.maxGroundedDistanceDown = Vector3.down * GroundedData.maxGroundedDistance;

        if (
            Physics.Linecast(Pos + transform.forward * (GroundedData.maxGroundedRadius * 2) + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos + transform.forward * (GroundedData.maxGroundedRadius * 2) + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos + transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos + transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos - transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.forward * (GroundedData.maxGroundedRadius * 2) + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos - transform.forward * (GroundedData.maxGroundedRadius * 2) + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos + transform.forward * (GroundedData.maxGroundedRadius * 2) + GroundedData.maxGroundedHeight2, Pos + transform.forward * (GroundedData.maxGroundedRadius * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos + transform.forward * GroundedData.maxGroundedRadius + GroundedData.maxGroundedHeight2, Pos + transform.forward * GroundedData.maxGroundedRadius + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||

            Physics.Linecast(Pos + GroundedData.maxGroundedHeight2, Pos + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.forward * GroundedData.maxGroundedRadius + GroundedData.maxGroundedHeight2, Pos - transform.forward * GroundedData.maxGroundedRadius + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.forward * (GroundedData.maxGroundedRadius * 2) + GroundedData.maxGroundedHeight2, Pos - transform.forward * (GroundedData.maxGroundedRadius * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||

            Physics.Linecast(Pos + transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos + transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos + transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos + transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos - transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(Pos - transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, Pos - transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers)
        )
        {
            // Within 0.2 s of a jump, ground hits are ignored and the grounded flag keeps its
            // previous value, so takeoff does not count as landing.
            if (!IsJump || (IsJump && Time.time - jumpTime >= 0.2f))
            {
                if (IsJump)
                {
                    // Only a landing that ends a jump shows the dust effect, placed at the
                    // character.
                    DustJump.SetActive(true);
                    DustJump.transform.position = transform.position;
                }
                IsJump = false;
                GroundedData.currentlyCollision = true;
                playerAnimator.SetBool("Grounded", true);
            }
        }
        else
        {
            // Any frame with no hit clears grounded at once, without the delay used for landing.
            GroundedData.currentlyCollision = false;
            playerAnimator.SetBool("Grounded", false);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        IsForwardCollision = true;
    }

    private void OnCollisionExit(Collision collision)
    {
        IsForwardCollision = false;
    }

    public void Scratching()
    {
        playerAnimator.SetBool("Scratch", true);
    }

    public void ScratchingBack()
    {
        playerAnimator.SetBool("Scratch", false);
    }

    public void Agent()
    {
        // PlayerPrefsKey.CurrentState is static, so this pauses input for every controller that
        // checks it, not only this object.
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Agent;
    }

    public void StopAgent()
    {
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Control;
    }

    public void OnStepCall(int type)
    {
        // Both branches play MoveClip, so the type value does not change the sound.
        if (type == 1)
        {
            AudioSet.PlayOneShot(MoveClip);                                        // 播放脚步音效
        }
        else
        {
            AudioSet.PlayOneShot(MoveClip);                                        // 播放脚步音效
        }
    }
}
/// <summary>
/// Serializable settings and results of the ground test; PlayerMove reads the sizes and writes
/// currentlyCollision and the two cached vectors.
/// </summary>
[System.Serializable]
public class DetermineGround
{
    /// <summary>
    /// A mask with every layer except layers 2, 4 and 8.
    /// </summary>
    public LayerMask CollisionLayers = ~((1 << 2) | (1 << 4) | (1 << 8));  // 碰撞层
    /// <summary>
    /// Starts true, so the character can jump before the first ground test has run.
    /// </summary>
    public bool currentlyCollision = true;
    public float maxGroundedRadius = .2f;                               // 角色胶囊的半径
    public float maxGroundedRadius2 = .2f;                              // 角色胶囊的半径
    public float maxGroundedHeight = .2f;                               // 检测起点高度
    public float maxGroundedDistance = .2f;                             // 角色胶囊的距离
    public float CenterOffset = .08f;                                   // 碰撞偏移值

    [HideInInspector]
    public Vector3 maxGroundedHeight2;
    [HideInInspector]
    public Vector3 maxGroundedDistanceDown;
}
