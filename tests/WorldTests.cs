/*
 * Covers the wandering animal AI and its hide-and-return cycle, the cat's animation-event sounds,
 * graphics quality chosen from the GPU version string, and analytics start-up. The constructor
 * keeps the floor from FloorAndAudio, so animals can use it as their area and a test can untag it.
 * The Animal, Cat and Quality builders attach the components each script reads, set the inputs
 * those scripts need, and step one frame before returning. Private fields are read or set through
 * reflection where a test needs them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class WorldTests : HostTest
{
    /// <summary>
    /// Kept per instance, so a test can change the floor's tag before an animal is built.
    /// </summary>
    private readonly GameObject Floor;

    public WorldTests()
    {
        Floor = FloorAndAudio();
    }

    private AnimalsAI Animal()
    {
        var animal = new GameObject("Dog");
        animal.AddComponent<CharacterController>();
        animal.AddComponent<Animator>();
        // A child SkinnedMeshRenderer gives the skin-swap test a material to check.
        var skin = new GameObject("Body");
        skin.transform.parent = animal.transform;
        skin.AddComponent<SkinnedMeshRenderer>();
        var ai = animal.AddComponent<AnimalsAI>();
        // The move area is 6 by 6 around the floor. MaxIdleTime 1 ends the idle state well within
        // the frames these tests run.
        ai.Parent = Floor.transform;
        ai.MoveAreaX = ai.MoveAreaZ = 6;
        ai.MaxIdleTime = 1;
        ai.HitClip = new AudioClip();
        Frames(1);
        return ai;
    }

    [Fact]
    public void AnimalIdlesWalksToAFloorPointAndIdlesAgain()
    {
        var animal = Animal();
        Frames(50);
        Assert.Equal(AnimalsAI.AIState.Move, animal.CurrentState);
        // MoveSpeed 1 and 0.4 are the two accepted walking values.
        Assert.Contains(animal.GetComponent<Animator>().GetFloat("MoveSpeed"), new[] { 1f, 0.4f });

        // Bounded at 1000 frames, so an animal that never arrives fails the checks instead of
        // hanging the run.
        for (var i = 0; i < 1000 && animal.CurrentState == AnimalsAI.AIState.Move; i++)
        {
            Frames(1);
        }

        Assert.Equal(AnimalsAI.AIState.Idle, animal.CurrentState);
        Assert.NotEqual(Vector3.zero, animal.transform.position);
        Assert.Equal(0, animal.transform.position.y);
    }

    [Fact]
    public void AnimalWithNoFloorUnderThePointIdlesAgain()
    {
        // With the floor untagged, the animal must stay at the origin and end up idle again.
        Floor.tag = "Untagged";
        var animal = Animal();

        Frames(60);

        Assert.Equal(AnimalsAI.AIState.Idle, animal.CurrentState);
        Assert.Equal(Vector3.zero, animal.transform.position);
    }

    [Fact]
    public void PlayerHitPlaysHitUntilGetHitEnds()
    {
        var animal = Animal();
        var animator = animal.GetComponent<Animator>();
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();
        var other = new GameObject("Ball").AddComponent<Collider>();

        // A collision from a collider not tagged Player leaves the animal idle. A Player collision
        // switches it to Hit, sets the Hit trigger and plays HitClip through the AudioManager's
        // source.
        animal.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other });
        Assert.Equal(AnimalsAI.AIState.Idle, animal.CurrentState);
        animal.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = player });
        Assert.Equal(AnimalsAI.AIState.Hit, animal.CurrentState);
        Assert.Equal(true, animator.Parameters["Hit"]);
        Assert.Contains(animal.HitClip, AudioManager.Instance.GetComponent<AudioSource>().Playing);
        // The animator takes the trigger only after this frame's Update.
        Frames(1);
        Assert.Equal(AnimalsAI.AIState.Hit, animal.CurrentState);

        // Clearing the trigger and reporting Get_Hit as the current state stands for the animator
        // entering the hit animation. The animal stays in Hit throughout it and goes back to Idle
        // once the state reads Idle.
        animator.Parameters["Hit"] = false;
        animator.CurrentState = new AnimatorStateInfo("Get_Hit");
        Frames(5);
        Assert.Equal(AnimalsAI.AIState.Hit, animal.CurrentState);
        animator.CurrentState = new AnimatorStateInfo("Idle");
        Frames(1);
        Assert.Equal(AnimalsAI.AIState.Idle, animal.CurrentState);
    }

    [Fact]
    public void AnimalOutOfSightIsPutAwayAndComesBackIdleInANewSkin()
    {
        var animal = Animal();
        animal.IsRandomSkin = true;
        animal.SkinList = new[] { new Material(), new Material() };
        var sight = new GameObject("Renderer").AddComponent<VisibleControl>();
        sight.AISet = animal;

        // Once out of sight, the animal is Invisible but still active 200 frames later. Sixty
        // frames after that it is deactivated and reset to Idle.
        sight.gameObject.SendMessage("OnBecameInvisible", null);
        Frames(200);
        Assert.Equal(AnimalsAI.AIState.Invisible, animal.CurrentState);
        Assert.True(animal.gameObject.activeSelf);
        Frames(60);
        Assert.False(animal.gameObject.activeSelf);
        Assert.Equal(AnimalsAI.AIState.Idle, animal.CurrentState);

        // Becoming visible reactivates it, still idle, wearing one of the SkinList materials.
        sight.gameObject.SendMessage("OnBecameVisible", null);
        Assert.True(animal.gameObject.activeSelf);
        Assert.Equal(AnimalsAI.AIState.Idle, animal.CurrentState);
        Assert.Contains(animal.GetComponentInChildren<SkinnedMeshRenderer>().material, animal.SkinList);
    }

    private static PlayerSoundControl Cat()
    {
        var cat = new GameObject("Cat");
        cat.AddComponent<AudioSource>();
        cat.AddComponent<Animator>();
        cat.AddComponent<PlayerAniController>().repeatSet = cat.AddComponent<RepeatStateMachine>();
        var sounds = cat.AddComponent<PlayerSoundControl>();
        // Every public AudioClip field gets its own clip named after the field, so the theory can
        // look up the expected clip by field name.
        foreach (var field in typeof(PlayerSoundControl).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sounds, new AudioClip { name = field.Name });
        }
        Frames(1);
        return sounds;
    }

    [Theory]
    [InlineData("SlipSound", "SlipAudio", false, false, true)]
    [InlineData("UnHappySound", "UnHappyAudio", false, false, true)]
    [InlineData("HungrySound", "HungryAudio", false, false, true)]
    [InlineData("SleeppySound", "SleepyAudio", false, false, true)]
    [InlineData("ClickHeadSound", "ClickHeadAudio", true, true, true)]
    [InlineData("HeadStarSound", "HeadStarAudio", false, false, false)]
    [InlineData("MoveSound", "MoveAudio", true, false, false)]
    [InlineData("MoveEndSound", "MoveEndAudio", true, false, false)]
    [InlineData("BounceSound", "BounceAudio", false, true, false)]
    [InlineData("Action2", "Action2Audio", false, false, false)]
    public void EachAnimationEventPlaysItsClipWithItsFlags(string animationEvent, string clipName, bool oneShot, bool interrupt, bool reaction)
    {
        var cat = Cat();
        var source = cat.GetComponent<AudioSource>();
        // A main clip plus a layered one-shot are playing before the event, so the expected list
        // shows what each kind of event keeps.
        var before = new AudioClip();
        var layered = new AudioClip();
        source.clip = before;
        source.Play();
        source.PlayOneShot(layered);

        cat.gameObject.SendMessage(animationEvent, null);

        var clip = (AudioClip)typeof(PlayerSoundControl).GetField(clipName).GetValue(cat);
        // If interrupt is set, only the new clip plays. If only oneShot is set, it joins both
        // earlier clips. Otherwise the main clip is replaced and the layered one stays. ClickHead
        // sets both flags, and interrupt wins here.
        var expected = interrupt ? new[] { clip } : oneShot ? new[] { before, layered, clip } : new[] { layered, clip };
        Assert.Equal(expected, source.Playing);
        // Reaction events move the repeat state machine to PlayAction.
        Assert.Equal(reaction, cat.PlayerControl.repeatSet.currentState == RepeatStateMachine.AnimalsStates.PlayAction);
    }

    [Fact]
    public void HeadSoundPlaysOneOfItsTwoClipsAsAReaction()
    {
        var cat = Cat();
        var played = new HashSet<AudioClip>();

        // Each call must leave exactly one clip playing. Across fifty calls both head clips must
        // appear.
        for (var i = 0; i < 50; i++)
        {
            cat.HeadSound();
            played.Add(cat.GetComponent<AudioSource>().Playing.Single());
        }

        Assert.Equal(new HashSet<AudioClip> { cat.HeadAudio1, cat.HeadAudio2 }, played);
        Assert.Equal(RepeatStateMachine.AnimalsStates.PlayAction, cat.PlayerControl.repeatSet.currentState);
        cat.MoveTarget = new GameObject("Target").transform;
        cat.MoveTarget.position = new Vector3(1, 2, 3);
        // GetPos returns the move target's world position.
        Assert.Equal(cat.MoveTarget.position, cat.GetPos());
    }

    private static QualitySet Quality(string device, bool antialiasing = true)
    {
        // The version string is set before QualitySet is added, so its first frame reads it.
        SystemInfo.graphicsDeviceVersion = device;
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<BloomOptimized>();
        if (antialiasing)
        {
            camera.AddComponent<Antialiasing>();
        }
        camera.AddComponent<ColorCorrectionCurves>();
        var quality = new GameObject("Quality").AddComponent<QualitySet>();
        Frames(1);
        return quality;
    }

    private static void AssertQuality(ShadowQuality shadows, float lodBias, bool bloom, bool colour, int frameRate)
    {
        var camera = Camera.main;
        Assert.Equal(shadows, QualitySettings.shadows);
        Assert.Equal(lodBias, QualitySettings.lodBias);
        Assert.Equal(bloom, camera.GetComponent<BloomOptimized>().enabled);
        // Antialiasing is expected to follow the bloom flag.
        Assert.Equal(bloom, camera.GetComponent<Antialiasing>().enabled);
        Assert.Equal(colour, camera.GetComponent<ColorCorrectionCurves>().enabled);
        Assert.Equal(frameRate, Application.targetFrameRate);
    }

    [Fact]
    public void QualityPicksLevelOneForOpenGLES2()
    {
        // An OpenGL ES 2.0 device gets shadows off, LOD bias 0.5, every effect off and 30 fps.
        Quality("OpenGL ES 2.0 build 1.0");
        AssertQuality(ShadowQuality.Disable, 0.5f, false, false, 30);
    }

    [Fact]
    public void QualityWithoutAntialiasingSetsTheOtherEffects()
    {
        // With no Antialiasing component, the remaining effects and the frame rate are still set.
        Quality("OpenGL ES 2.0", antialiasing: false);
        Assert.False(Camera.main.GetComponent<ColorCorrectionCurves>().enabled);
        Assert.Equal(30, Application.targetFrameRate);
    }

    [Fact]
    public void QualityLevelsThreeAndTwoAndOthersChangeNothing()
    {
        // OpenGL ES 3.2 gets all shadows at high resolution, LOD bias 0.7, every effect on and 60
        // fps.
        var quality = Quality("OpenGL ES 3.2");
        AssertQuality(ShadowQuality.All, 0.7f, true, true, 60);
        Assert.Equal(ShadowResolution.High, QualitySettings.shadowResolution);

        // Level 2 turns bloom and antialiasing off, lowers shadow resolution and sets 45 fps.
        quality.SetQuality(2);
        AssertQuality(ShadowQuality.All, 0.7f, false, true, 45);
        Assert.Equal(ShadowResolution.Low, QualitySettings.shadowResolution);

        // Level 4 leaves every setting as level 2 left it.
        quality.SetQuality(4);
        AssertQuality(ShadowQuality.All, 0.7f, false, true, 45);
    }

    [Fact]
    public void AnalyticsStartsOnTheFirstLoadWithTheProductsKey()
    {
        Application.productName = "Talking Calico Cat 2";
        // The first load picks the key by product name, logs at level All and clears IsFirstLoad.
        // The second FlurrySet, made under a different product name, leaves the key unchanged.
        new GameObject("Flurry").AddComponent<FlurrySet>();

        var flurry = Analytics.Flurry.Instance;
        Assert.Equal("FLURRY_ANDROID_API_KEY_10", flurry.AndroidKey);
        Assert.Equal(Analytics.LogLevel.All, flurry.Level);
        Assert.False(PlayerPrefsKey.IsFirstLoad);

        Application.productName = "Talking Somali Cat";
        new GameObject("Flurry").AddComponent<FlurrySet>();
        Assert.Equal("FLURRY_ANDROID_API_KEY_10", flurry.AndroidKey);
    }

    [Fact]
    public void AnalyticsWithNoKeyWarnsAndAKeySetOnTheComponentIsKept()
    {
        Application.productName = "Talking Pet";
        // An unmatched product name logs a warning, creates no Flurry object and still clears
        // IsFirstLoad.
        var log = Log(() => new GameObject("Flurry").AddComponent<FlurrySet>());
        Assert.Contains("No Flurry ID", log);
        Assert.Null(Object.FindObjectOfType<Analytics.Flurry>());
        Assert.False(PlayerPrefsKey.IsFirstLoad);

        PlayerPrefsKey.IsFirstLoad = true;
        var set = new GameObject("Flurry");
        // The object is built inactive, so the private key can be set before activation runs the
        // component's start-up code. A key set this way is the one that gets used.
        set.SetActive(false);
        var flurrySet = set.AddComponent<FlurrySet>();
        typeof(FlurrySet).GetField("_androidApiKey", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(flurrySet, "OWN_KEY");
        set.SetActive(true);
        Assert.Equal("OWN_KEY", Analytics.Flurry.Instance.AndroidKey);
    }
}
