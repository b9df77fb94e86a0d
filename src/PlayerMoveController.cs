/*
 * Moves a CharacterController from the active InControl device's left stick, with a hand-driven
 * vertical speed and a two-phase jump. Update sets the forward speed (half when backing up), turns
 * the body by an Atan2 angle, advances the jump state and calls Move once per frame. Jump starts
 * the rising phase, which switches to falling once height drops and ends on the ground; IsCanJump
 * lets callers check first. OnControllerColliderHit pushes Rigidbodies tagged MoveProps with
 * name-dependent force.
 */
using UnityEngine;

public class PlayerMoveController : MonoBehaviour
{
    public float MoveSpeed = 1.0f;
    public float JumpSpeed = 5.0f;
    float m_MovingTurnSpeed = 60;
    float m_StationaryTurnSpeed = 40;
    //速度转向速度

    private TextureManager SelectManager;
    CharacterController playerChara;
    Animator playerAnimator;
    private float Speed;
    private Vector3 moveDirection = Vector3.zero;

    void Awake()
    {
        playerChara = GetComponent<CharacterController>();
        playerAnimator = GetComponent<Animator>();
        SelectManager = FindObjectOfType<TextureManager>();
    }

    // 音效
    public AudioClip JumpClip;

    /// <summary>
    /// Height from the previous frame of the rising phase; a drop below it marks the jump's peak.
    /// </summary>
    float BeforePosY;
    float m_TurnAmount;
    float m_ForwardAmount;
    //入力的角色的方向
    Vector3 Direct;
    /// <summary>
    /// JumpUp and JumpFall are never both true: Jump sets JumpUp, the peak swaps it for JumpFall,
    /// and landing clears JumpFall.
    /// </summary>
    bool JumpFall = false;
    bool JumpUp = false;

    public AudioSource BallAudio;
    private float BeforeTime = 0;
    private GameObject BeforeCol = null;
    private Vector3 SetVec;
    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefsKey.CurrentState == PlayerPrefsKey.PlayerState.Agent)
        {
            return;
        }

        var inputDevice = InControl.InputManager.ActiveDevice;
        if (inputDevice.LeftStick.IsPressed && SelectManager)
        {
            SelectManager.HideAllButton();
        }

        var h = inputDevice.LeftStick.X;
        var v = inputDevice.LeftStick.Y;

        var abs_v = Mathf.Abs(v);
        if (v < 0.0f)
        {
            playerAnimator.SetBool("MoveBack", true);
            // abs_v becomes v again, so Direct points backwards when v < 0.
            abs_v = -abs_v;
            Speed = MoveSpeed * 0.5f;
        }
        else
        {
            playerAnimator.SetBool("MoveBack", false);
            Speed = MoveSpeed * 1.0f;
        }

        // Direct is later multiplied by Speed, so its vertical part is scaled too: a jump speed of
        // 5 at MoveSpeed 1 rises at 5 per second, and half that when backing up.
        Direct = transform.forward * abs_v;

        // 判断是否在跳跃
        if (JumpFall)
        {
            // Manual gravity of 9.8 per second squared, applied during both phases.
            moveDirection.y -= 9.8f * Time.deltaTime;
            if (playerChara.isGrounded)
            {
                // A small downward speed on landing keeps the controller touching the ground.
                moveDirection.y = -1;
                playerAnimator.SetTrigger("JumpLand");
                JumpFall = false;
            }
        }
        else if (JumpUp)
        {
            moveDirection.y -= 9.8f * Time.deltaTime;
            if (transform.position.y < BeforePosY)
            {
                playerAnimator.SetTrigger("JumpFall");
                JumpUp = false;
                JumpFall = true;
            }
            else
            {
                BeforePosY = transform.position.y;
            }
        }

        // 判断是否在跳跃
        if (!playerChara.isGrounded && !JumpFall && !JumpUp)
        {
            // Outside a jump, a steady -1 pulls the controller down off ledges; grounded it is 0.
            moveDirection.y = -1;
        }
        else if (!JumpFall && !JumpUp)
        {
            moveDirection.y = 0;
        }
        Direct.y = moveDirection.y;



        if (h != 0 || v != 0)
        {
            if (v < 0.0f)
            {
                // Using -v when backing keeps the second Atan2 argument non-negative, so the angle
                // stays within ±π/2 and h alone sets the turn direction.
                m_TurnAmount = Mathf.Atan2(h, -v);
            }
            else
            {
                m_TurnAmount = Mathf.Atan2(h, v);
            }
            m_ForwardAmount = v;
            // Example: h = 1, v = 0 gives π/2 ≈ 1.571 and turnSpeed 40, so about 63 degrees per
            // second.
            ApplyExtraTurnRotation();

            if (v == 0)
            {
                var abs_h = h < 0.0f ? -h : h;
                playerAnimator.SetFloat("MoveSpeed", abs_h);
            }
            else
            {
                playerAnimator.SetFloat("MoveSpeed", abs_v);
            }
        }
        else
        {
            playerAnimator.SetFloat("MoveSpeed", 0);
        }

        playerChara.Move(Direct * Time.deltaTime * Speed);
    }

    void ApplyExtraTurnRotation()
    {
        // Lerp clamps m_ForwardAmount to 0..1, so backing up turns at the stationary 40 and full
        // forward at 60.
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    public void Scratching()
    {
        playerAnimator.SetBool("Scratch", true);
    }

    public void ScratchingBack()
    {
        playerAnimator.SetBool("Scratch", false);
    }
    // 跳
    public void Jump(float jumpSpeed)
    {
        // Nothing here checks the ground; callers are expected to use IsCanJump.
        BeforePosY = transform.position.y;
        JumpSpeed = jumpSpeed;
        moveDirection.y = JumpSpeed;
        playerAnimator.SetTrigger("StartJump");
        JumpUp = true;
        AudioManager.Instance.PlaySound(JumpClip, true);
    }

    public void Agent()
    {
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Agent;
    }

    public void StopAgent()
    {
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Control;
    }
    // 碰撞物体操控
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider.tag.CompareTo("MoveProps") == 0)
        {
            Rigidbody body = hit.collider.gameObject.GetComponent<Rigidbody>();
            if (body != null && !body.isKinematic)
            {
                // Only the horizontal part of the push direction is used.
                SetVec.Set(hit.moveDirection.x, 0, hit.moveDirection.z);
                if (hit.collider.name.CompareTo("pen") == 0)
                {
                    if (!BallAudio.isPlaying)
                    {
                        BallAudio.Play();
                    }
                    // "pen" gets the strongest push (500), "LightMove" 300, and any other name
                    // without "Col_" only 5; all three start BallAudio if it is idle.
                    body.AddForce(SetVec * 500);
                }
                else if (hit.collider.name.CompareTo("LightMove") == 0)
                {
                    if (!BallAudio.isPlaying)
                    {
                        BallAudio.Play();
                    }
                    body.AddForce(SetVec * 300);
                }
                else if (hit.collider.name.Contains("Col_"))
                {
                    body.AddForce(SetVec * 300);
                    // A repeat hit on the same body within 2 s returns before the record is
                    // refreshed, so the 2 s window counts from the first recorded hit.
                    if (BeforeCol != null && BeforeCol == body.gameObject && Time.time - BeforeTime <= 2)
                    {
                        return;
                    }
                    // Only bodies with a PropsCollider are recorded as the last hit.
                    var cols = body.GetComponent<PropsCollider>();
                    if (cols)
                    {
                        BeforeCol = body.gameObject;
                        BeforeTime = Time.time;
                    }
                }
                else
                {
                    if (!BallAudio.isPlaying)
                    {
                        BallAudio.Play();
                    }
                    body.AddForce(SetVec * 5);
                }


            }
        }
    }

    public bool IsCanJump()
    {
        if (playerChara.isGrounded && JumpFall == false && JumpUp == false)
        {
            return true;
        }
        return false;
    }
}
