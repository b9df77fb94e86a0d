/*
 * Drives two player movement scripts, the Rigidbody-based PlayerMove and the
 * CharacterController-based PlayerMoveController, by writing InControl pad values and stepping
 * frames. The tests then check positions, velocities, animator parameters and played clips. The
 * two builders attach every component each script reads and hand it this instance's clips, so
 * assertions can tell sounds apart by reference. Press holds a button's WasPressed for exactly one
 * frame. Prop and Push build tagged bodies and send a ControllerColliderHit to the controller's
 * collision handler through SendMessage.
 */
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using Xunit;

public class PlayerTests : HostTest
{
    /// <summary>
    /// Read anew on every access, so stick and button writes always land on whatever device is
    /// active at that moment.
    /// </summary>
    private static InputDevice Pad => InputManager.ActiveDevice;
    /// <summary>
    /// Three separate instances, so each of Playing, Contains and Single can tell a jump, step or
    /// attack sound apart by reference.
    /// </summary>
    private readonly AudioClip JumpClip = new AudioClip(), MoveClip = new AudioClip(), AttackClip = new AudioClip();

    public PlayerTests()
    {
        // xUnit builds a new instance for each test, so this runs before every test.
        FloorAndAudio();
    }

    /// <summary>
    /// The player is placed at the given position, so a test can put it away from the origin.
    /// </summary>
    private PlayerMove RigidbodyPlayer(Vector3 position)
    {
        var player = new GameObject("Player");
        player.transform.position = position;
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        var move = player.AddComponent<PlayerMove>();
        move.AudioSet = player.AddComponent<AudioSource>();
        move.JumpClip = JumpClip;
        move.MoveClip = MoveClip;
        move.AttackClip = AttackClip;
        move.DustJump = new GameObject("DustJump");
        // DustJump starts inactive so the landing test can see that landing switched it on.
        move.DustJump.SetActive(false);
        // One frame passes before the caller writes any input, so no test input is read on the
        // component's first frame.
        Frames(1);
        return move;
    }

    /// <summary>
    /// The player stays at the origin. Only JumpClip and BallAudio are assigned, which are the two
    /// that the jump and push tests read.
    /// </summary>
    private PlayerMoveController ControllerPlayer()
    {
        var player = new GameObject("Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        var move = player.AddComponent<PlayerMoveController>();
        move.BallAudio = player.AddComponent<AudioSource>();
        move.JumpClip = JumpClip;
        Frames(1);
        return move;
    }

    /// <summary>
    /// WasPressed is cleared after one frame, so each call counts as exactly one press and not a
    /// held button.
    /// </summary>
    private static void Press(InputControl button)
    {
        button.WasPressed = true;
        Frames(1);
        button.WasPressed = false;
    }

    [Fact]
    public void RigidbodyPlayerRunsJumpsAndLands()
    {
        var player = RigidbodyPlayer(Vector3.zero);
        var animator = player.GetComponent<Animator>();
        // Full forward stick for five frames should give z velocity 10, to three decimals, and
        // MoveSpeed 1.
        Pad.LeftStick.Y = 1;
        Frames(5);
        Assert.Equal(10, player.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.True(player.transform.position.z > 0.5f);
        Assert.Equal(1f, animator.GetFloat("MoveSpeed"));

        Press(Pad.Action1);
        Assert.True(player.IsJump);
        Assert.Equal(true, animator.Parameters["Jump"]);
        Frames(10);
        Assert.True(player.transform.position.y > 0.5f);
        // Bounded at 100 frames, so a player that never lands fails the assertions below instead
        // of hanging the run.
        for (var i = 0; i < 100 && player.IsJump; i++)
        {
            Frames(1);
        }
        Assert.False(player.IsJump);
        Assert.True(player.DustJump.activeSelf);
        Assert.Equal(true, animator.Parameters["Grounded"]);
    }

    [Fact]
    public void RigidbodyPlayerTurnsAndHidesTheSelectionButtons()
    {
        var button = new GameObject("Select");
        new GameObject("TextureManager").AddComponent<TextureManager>().SelectButtons = new[] { button };
        var player = RigidbodyPlayer(Vector3.zero);

        Pad.LeftStick.X = 1;
        Frames(5);

        Assert.True(player.transform.forward.x > 0.1f);
        Assert.Equal(1f, player.GetComponent<Animator>().GetFloat("MoveSpeed"));
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void RigidbodyPlayerJumpsOnlyFromTheGround()
    {
        var player = RigidbodyPlayer(Vector3.zero);
        // The second press comes ten frames into the first jump, while airborne, so Single shows
        // that it played no second jump clip.
        Press(Pad.Action1);
        Frames(10);

        Press(Pad.Action1);

        Assert.Single(player.AudioSet.Playing, JumpClip);
        // This player starts at x 100 and 5 up, and the press there must not start a jump.
        var off = RigidbodyPlayer(new Vector3(100, 5, 0));
        Frames(1);
        Press(Pad.Action1);
        Assert.False(off.IsJump);
    }

    [Fact]
    public void AttacksPlayUnlessAnAttackIsPlaying()
    {
        var player = RigidbodyPlayer(Vector3.zero);
        var animator = player.GetComponent<Animator>();

        // With no attack running, each press sets its own trigger and plays AttackClip, giving two
        // plays in total.
        Press(Pad.Action2);
        Press(Pad.Action3);
        Assert.Equal(true, animator.Parameters["Attack"]);
        Assert.Equal(true, animator.Parameters["AttackDown"]);
        Assert.Equal(2, player.AudioSet.Playing.Count(c => c == AttackClip));

        // Clearing the parameters first means that ContainsKey below sees only writes made after
        // this point.
        animator.Parameters.Clear();
        // The attack state is tried first as the next state and then as the current state, and
        // either one must block both attack buttons.
        animator.NextState = new AnimatorStateInfo("Bite", "Attack");
        Press(Pad.Action2);
        animator.NextState = default;
        animator.CurrentState = new AnimatorStateInfo("Bite", "Attack");
        Press(Pad.Action3);
        Assert.False(animator.Parameters.ContainsKey("Attack"));
        Assert.False(animator.Parameters.ContainsKey("AttackDown"));
    }

    [Fact]
    public void InWaterTheBodyIsLiftedAndSwimsAtAFifth()
    {
        // The player starts at height -1 and is flagged as in water. After ten frames it must have
        // risen, and its z velocity must be 2, a fifth of the 10 checked on land.
        var player = RigidbodyPlayer(new Vector3(100, -1, 0));
        player.IsInWater = true;

        Pad.LeftStick.Y = 1;
        Frames(10);

        Assert.True(player.transform.position.y > -1);
        Assert.Equal(2, player.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(true, player.GetComponent<Animator>().Parameters["InWater"]);
    }

    [Fact]
    public void RigidbodyPlayerAgentScratchAndStep()
    {
        var player = RigidbodyPlayer(Vector3.zero);
        // While in agent mode, stick input moves nothing: z stays 0 over five frames. After
        // StopAgent the same stick moves the player again.
        player.Agent();
        Pad.LeftStick.Y = 1;
        Frames(5);
        Assert.Equal(0, player.transform.position.z);
        player.StopAgent();
        Frames(5);
        Assert.True(player.transform.position.z > 0);

        var animator = player.GetComponent<Animator>();
        player.Scratching();
        Assert.Equal(true, animator.Parameters["Scratch"]);
        player.ScratchingBack();
        Assert.Equal(false, animator.Parameters["Scratch"]);
        // A step event plays MoveClip on the player's own AudioSet.
        player.OnStepCall(1);
        Assert.Contains(MoveClip, player.AudioSet.Playing);
    }

    [Fact]
    public void ControllerPlayerWalksAndJumps()
    {
        var player = ControllerPlayer();
        player.MoveSpeed = 2;
        Pad.LeftStick.Y = 1;
        // At MoveSpeed 2, fifty frames at the default rate bring z to 2, checked to one decimal.
        Frames(50);
        Assert.Equal(2, player.transform.position.z, 1);
        // A second at 25 frames a second walks as far as a second at 50.
        Time.captureFramerate = 25;
        Frames(25);
        Assert.Equal(4, player.transform.position.z, 1);
        Time.captureFramerate = 0;
        // The stick is released and one frame passes before IsCanJump is checked.
        Pad.LeftStick.Y = 0;
        Frames(1);
        Assert.True(player.IsCanJump());

        var animator = player.GetComponent<Animator>();
        player.Jump(5);
        Assert.Equal(true, animator.Parameters["StartJump"]);
        // The jump sound is checked on the AudioManager's source, not on the player's BallAudio.
        Assert.Contains(JumpClip, AudioManager.Instance.GetComponent<AudioSource>().Playing);
        // Timeline after Jump(5): at frame 10 the player is above 0.5 with no JumpFall yet; by
        // frame 40 JumpFall is set; by frame 80 JumpLand is set, y is back to 0 and jumping is
        // allowed again.
        Frames(10);
        Assert.True(player.transform.position.y > 0.5f);
        Assert.False(player.IsCanJump());
        Assert.False(animator.Parameters.ContainsKey("JumpFall"));
        Frames(30);
        Assert.Equal(true, animator.Parameters["JumpFall"]);
        Assert.False(player.IsCanJump());
        Frames(40);
        Assert.Equal(true, animator.Parameters["JumpLand"]);
        Assert.Equal(0, player.transform.position.y);
        Assert.True(player.IsCanJump());
    }

    [Fact]
    public void ControllerPlayerBacksAtHalfSpeedTurnsScratchesAndStopsAsAgent()
    {
        var player = ControllerPlayer();
        var animator = player.GetComponent<Animator>();
        // Full back stick for fifty frames ends at z -0.5, checked to one decimal, and sets
        // MoveBack.
        Pad.LeftStick.Y = -1;
        Frames(50);
        Assert.Equal(-0.5f, player.transform.position.z, 1);
        Assert.Equal(true, animator.Parameters["MoveBack"]);

        Pad.LeftStick.X = 1;
        Pad.LeftStick.Y = 0;
        Frames(5);
        Assert.True(player.transform.forward.x > 0.1f);

        // In agent mode the player's facing is frozen even though the stick still points along X.
        player.Agent();
        var before = player.transform.forward;
        Frames(5);
        Assert.Equal(before.x, player.transform.forward.x);
        player.StopAgent();
        player.Scratching();
        Assert.Equal(true, animator.Parameters["Scratch"]);
    }

    /// <summary>
    /// The prop's name picks its push speed: "pen" 10, "LightMove" and "Col_Box" 6, "Ball" 0.1.
    /// Only "Col_Box" leaves the ball sound off.
    /// </summary>
    [Theory]
    [InlineData("pen", 10f, true)]
    [InlineData("LightMove", 6f, true)]
    [InlineData("Col_Box", 6f, false)]
    [InlineData("Ball", 0.1f, true)]
    public void PropsArePushedFlatByName(string name, float speed, bool ballAudio)
    {
        var player = ControllerPlayer();
        var body = Prop(name);

        Push(player, body);
        Frames(1);

        Assert.Equal(speed, body.velocity.x, 3);
        // Push sends a move direction with an upward part, so a y velocity of 0 shows that the
        // push is kept flat.
        Assert.Equal(0, body.velocity.y);
        Assert.Equal(ballAudio, player.BallAudio.isPlaying);
    }

    [Fact]
    public void KinematicPropsStayAndColPropsAreRememberedForTwoSeconds()
    {
        var player = ControllerPlayer();
        var still = Prop("pen");
        // A kinematic prop is given no velocity and starts no ball sound.
        still.isKinematic = true;
        Push(player, still);
        Frames(1);
        Assert.Equal(0, still.velocity.x);
        Assert.False(player.BallAudio.isPlaying);

        var col = Prop("Col_Box");
        col.gameObject.AddComponent<PropsCollider>();
        // BeforeTime is private, so reflection reads it to see when the collider prop was last
        // remembered.
        var beforeTime = typeof(PlayerMoveController).GetField("BeforeTime", BindingFlags.Instance | BindingFlags.NonPublic);
        Push(player, col);
        var first = (float)beforeTime.GetValue(player);
        // Worked trace: the first push stores time t. A push at t + 1 keeps t. A push at t + 3
        // stores the new Time.time, so the memory lasts between one and three seconds.
        Time.time += 1;
        Push(player, col);
        Assert.Equal(first, beforeTime.GetValue(player));
        Time.time += 2;
        Push(player, col);
        Assert.Equal(Time.time, beforeTime.GetValue(player));
    }

    private static Rigidbody Prop(string name)
    {
        // Pushed props must carry the MoveProps tag. The collider is centred half a unit up, and
        // the prop stands at x 5.
        var prop = new GameObject(name) { tag = "MoveProps" };
        prop.transform.position = new Vector3(5, 0, 0);
        prop.AddComponent<Collider>().center = new Vector3(0, 0.5f, 0);
        return prop.AddComponent<Rigidbody>();
    }

    private static void Push(PlayerMoveController player, Rigidbody body)
    {
        // A hand-built hit whose collider is the prop's own, delivered by name, reaches the same
        // handler that a CharacterController contact would.
        var hit = new ControllerColliderHit { collider = body.GetComponent<Collider>(), moveDirection = new Vector3(1, 1, 0) };
        player.gameObject.SendMessage("OnControllerColliderHit", hit);
    }
}
