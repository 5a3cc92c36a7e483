/*
 * Tests that drive the game through SceneTest, so each one starts from a freshly loaded Level1
 * that has already run one frame. A test pushes input, triggers and collisions through the
 * helpers, advances time with Engine.Run or Engine.Step, then checks components, sounds, the
 * active scene name and what GameObject.Find returns. WorldTests covers hazards, enemies, traps,
 * level transitions, fades and the banner. MenuTests mostly builds its own objects inactive, so
 * Set can fill their fields before OnEnable runs. The tests share global state such as the active
 * scene, PauseManager.Instance, Cursor and EventBus, which is why SceneTest turns off parallel
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldTests : SceneTest
{
    /// <summary>
    /// Read on every access, so it reflects scene loads that happened during the previous
    /// Engine.Run.
    /// </summary>
    private static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void WaterKillsThePlayerAndTheLevelReloads()
    {
        // The enemy enters the water first to show that water kills only the player and leaves the
        // enemy alive.
        Engine.Trigger(Find("Enemy"), Find("Water"));
        Assert.False(Find("Enemy").GetComponent<Health>().dead);
        Touch("Water");
        Assert.True(Get<Health>().dead);
        Assert.False(Get<Movement>().enabled || Get<OrbitCam>().enabled);
        Assert.True(Get<Rigidbody>().isKinematic);
        Assert.True(Get<Animator>().GetBool("Die"));
        Assert.True(Played(SoundEffect.Water) && Played(SoundEffect.GameOver));
        Assert.NotNull(player.transform.Find("waterDeathEffect(Clone)"));
        // The player object still exists at 1.9s and is gone by 2.1s, so the reload lands between
        // the two. The old reference then compares equal to null by Unity's rules, and the fresh
        // player starts alive.
        Engine.Run(1.9f);
        Assert.Same(player, Find("Player"));
        Engine.Run(0.2f);
        Assert.Equal("Level1", Scene);
        Assert.True(player == null);
        Assert.False(Find("Player").GetComponent<Health>().dead);
    }

    [Fact]
    public void DamageIsRoundedBeforeItCounts()
    {
        var health = Get<Health>();
        // A hit of 0.4 leaves the player alive and a hit of 0.6 kills, which matches rounding the
        // amount to 0 and 1 before it is subtracted.
        health.DealDamage("Default", 0.4f);
        Assert.False(health.dead);
        health.DealDamage("Default", 0.6f);
        Assert.True(health.dead);
        Assert.True(Played(SoundEffect.Hurt));
        Assert.NotNull(player.transform.Find("hurtParticleEffect(Clone)"));
    }

    [Fact]
    public void HardLandingHurtsButNotWithinASecondOfARope()
    {
        // The player grabs the rope and lets go. A 20-unit landing 0.5s later does no harm, but
        // the same landing at 1.1s plays the fall sound and kills. Land sends an enter and then a
        // stay collision with upward normals.
        Touch("Rope");
        Engine.Step();
        Send("OnInteract");
        Engine.Run(0.5f);
        Land("Ground", 20);
        Assert.False(Get<Health>().dead);
        Engine.Run(0.6f);
        Land("Ground", 20);
        Assert.True(Played(SoundEffect.Fall));
        Assert.True(Get<Health>().dead);
    }

    [Fact]
    public void EnemyChasesOnceNearThenAtAnyRange()
    {
        var enemy = Find("Enemy");
        var body = enemy.GetComponent<Rigidbody>();
        // While the enemy is at its start position it stays still.
        Engine.Run(0.1f);
        Assert.Equal(Vector3.zero, body.velocity);
        // From (5,0,5) it moves toward the origin at 2.5 on each horizontal axis.
        enemy.transform.position = new Vector3(5, 0, 5);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(-2.5f, 0, -2.5f), body.velocity);
        // Once the chase has started, moving the enemy to (50,0,50) does not stop it.
        enemy.transform.position = new Vector3(50, 0, 50);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(-2.5f, 0, -2.5f), body.velocity);
        // Facing along (-1,0,-1) means a yaw of atan2(-1,-1), which is 225°.
        Assert.Equal(225, enemy.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void BatChasesOnlyWithinRange()
    {
        var bat = Find("Bat");
        var body = bat.GetComponent<Rigidbody>();
        Engine.Run(0.1f);
        Assert.Equal(Vector3.zero, body.velocity);
        // From (-3,3,-3) the velocity's y is 0, so the bat chases only horizontally. At
        // (-10,3,-10) it is out of range and stops.
        bat.transform.position = new Vector3(-3, 3, -3);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(2.5f, 0, 2.5f), body.velocity);
        bat.transform.position = new Vector3(-10, 3, -10);
        Engine.Run(0.1f);
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void OldTrapHitsOnlyTheFirstEnemyAndSwings()
    {
        GameObject enemy = Find("Enemy"), trap = Find("Trap");
        // A copy placed away from the first enemy then enters the same trap after the first enemy
        // has.
        var second = Object.Instantiate(enemy, new Vector3(30, 0, 30), Quaternion.identity);
        Engine.Trigger(enemy, trap);
        Engine.Trigger(second, trap);
        Assert.True(enemy.GetComponent<Health>().dead);
        Assert.False(second.GetComponent<Health>().dead);
        // Two seconds after the hit, the rock has turned 90° from identity, the rope has dropped
        // to y -85, and the killed enemy has been destroyed.
        Engine.Run(2);
        Assert.Equal(90, Quaternion.Angle(trap.transform.Find("TrapRock").rotation, Quaternion.identity), 0);
        Assert.Equal(-85, trap.transform.Find("TrapRope").position.y, 1);
        Assert.True(enemy == null);
    }

    [Fact]
    public void NewTrapLetsPhysicsTakeIt()
    {
        // The trap is built inactive so oldTrap can be set to false before it enables. It stays
        // kinematic until an enemy triggers it, and one frame later physics moves it.
        var trap = new GameObject("NewTrap");
        trap.SetActive(false);
        var body = trap.AddComponent<Rigidbody>();
        trap.AddComponent<Collider>();
        trap.AddComponent<Trap>().Set("oldTrap", false);
        trap.SetActive(true);
        Engine.Step();
        Assert.True(body.isKinematic);
        Engine.Trigger(Find("Enemy"), trap);
        Engine.Step();
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void ThrownStoneOpensTheDoor()
    {
        // Picking up the stone and interacting throws a Rock(Clone). GameObject.Find skips
        // inactive objects, so the Door becomes findable only after the rock, not the player, hits
        // the switch.
        Touch("StonePickup");
        Send("OnInteract");
        Touch("Switch");
        Assert.Null(Find("Door"));
        Engine.Trigger(Find("Rock(Clone)"), Find("Switch"));
        Assert.NotNull(Find("Door"));
    }

    [Fact]
    public void LevelExitGoesThroughTheCutsceneToTheNextLevel()
    {
        // Waits out the opening fade, then touches the exit twice. By 0.6s the screen is black and
        // the music is gone, and by 1.1s Cutscene1 is loaded.
        Engine.Run(0.6f);
        Touch("LevelExit");
        Touch("LevelExit");
        Engine.Run(0.6f);
        Assert.Equal(Color.black, Find("ScreenFade").GetComponent<Image>().color);
        Assert.Null(Find("BackgroundMusic"));
        Engine.Run(0.5f);
        Assert.Equal("Cutscene1", Scene);
        Cutscene("");
        // The cutscene's load happens between 0.45s and 0.55s after the fade object enables.
        Engine.Run(0.45f);
        Assert.Equal("Cutscene1", Scene);
        Engine.Run(0.1f);
        Assert.Equal("Level2", Scene);
        // Calling TransitionToNextScene once Level2 is active throws.
        Assert.Throws<System.InvalidOperationException>(CutsceneManager.TransitionToNextScene);
        Cutscene("Level1");
        Engine.Step();
        Assert.NotNull(Find("Player"));
    }

    /// <summary>
    /// Builds a fade object inactive so that startWithFade, screenFade and levelName are set before
    /// LoadLevelOnEnable runs on activation. Set returns the component, so the chain ends by
    /// assigning levelName directly.
    /// </summary>
    private static void Cutscene(string levelName)
    {
        var fade = new GameObject("CutsceneFade");
        fade.SetActive(false);
        fade.AddComponent<Image>();
        var screenFade = fade.AddComponent<ScreenFade>().Set("startWithFade", false);
        fade.AddComponent<LoadLevelOnEnable>().Set("screenFade", screenFade).levelName = levelName;
        fade.SetActive(true);
    }

    [Fact]
    public void LoadLevelGoesThroughTheTransitionLevel()
    {
        // LoadLevel goes to the transition scene first. Level3 is reached only after
        // TransitionToNextScene is called and a frame passes.
        CallLevelLoad.LoadLevel("Cutscene2", "Level3");
        Engine.Step();
        Assert.Equal("Cutscene2", Scene);
        CutsceneManager.TransitionToNextScene();
        Engine.Step();
        Assert.Equal("Level3", Scene);
    }

    [Fact]
    public void ChangeLevelToTheMenuFreesTheCursorAndLetsPersistentObjectsGo()
    {
        var quit = false;
        // QuitGame is checked through Application.quitting, which fires when the game is quit.
        Application.quitting += () => quit = true;
        Find("GameManager").SendMessage("QuitGame");
        Assert.True(quit);
        Engine.Run(0.6f);
        var music = Find("BackgroundMusic");
        // Pausing first shows that ChangeLevel unpauses, frees the cursor and shows the target
        // name on the banner right away. The scene switches between 0.45s and 0.55s, and the music
        // object does not survive the move to the menu.
        Send("OnPause");
        Find("GameManager").SendMessage("ChangeLevel", "MainMenu");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(PauseManager.Instance.isPaused);
        Assert.Equal("MainMenu", Find("Toast").transform.Find("ToastText").GetComponent<Text>().text);
        Engine.Run(0.45f);
        Assert.Equal("Level1", Scene);
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Scene);
        Assert.True(music == null);
    }

    [Fact]
    public void AReloadKeepsOnePersistentObjectAndOnePauseManager()
    {
        var music = Find("BackgroundMusic");
        // Reloading Level1 keeps the same music instance, and the PauseManager found in the scene
        // is the one held in Instance. Destroy takes effect only at the end of the frame, hence
        // the Step.
        SceneManager.LoadScene("Level1");
        Engine.Step();
        Assert.Same(music, Find("BackgroundMusic"));
        Assert.Same(Find("PauseManager").GetComponent<PauseManager>(), PauseManager.Instance);
        Object.Destroy(music);
        Engine.Step();
        Assert.Null(Find("BackgroundMusic"));
    }

    [Fact]
    public void ScreenFadesFromBlackAtStartAndToBlackOnRequest()
    {
        var image = Find("ScreenFade").GetComponent<Image>();
        // At 0.25s the alpha is 0.5, halfway through a fade from black that finishes by 0.55s and
        // disables the image. FadeToBlack enables it again at once and reaches black within 0.6s.
        Engine.Run(0.25f);
        Assert.Equal(0.5f, image.color.a, 1);
        Engine.Run(0.3f);
        Assert.False(image.enabled);
        Find("ScreenFade").GetComponent<ScreenFade>().FadeToBlack();
        Assert.True(image.enabled);
        Engine.Run(0.6f);
        Assert.Equal(Color.black, image.color);
    }

    [Fact]
    public void BannerShowsTheLevelNameSlidesInStaysAndLeaves()
    {
        var toast = Find("Toast").GetComponent<RectTransform>();
        var text = toast.transform.Find("ToastText").GetComponent<Text>();
        Assert.Equal("Level1", text.text);
        // The banner starts hidden at y 400, has slid to -50 by 1.6s and has left again by 3.9s.
        Assert.Equal(400, toast.anchoredPosition.y);
        Engine.Run(1.6f);
        Assert.Equal(-50, toast.anchoredPosition.y);
        Engine.Run(2.3f);
        Assert.Equal(400, toast.anchoredPosition.y);
        // A LevelChangeEvent updates the text at the moment it is published.
        EventBus.Publish(new LevelChangeEvent("Level2"));
        Assert.Equal("Level2", text.text);
    }

    [Fact]
    public void EffectFollowsTheObjectStopsAndIsRemoved()
    {
        // The effect is parented to the player with an up offset of one, so moving the player to
        // (3,1,0) puts it at (3,2,0).
        EventBus.Publish(new ParticleEffectEvent(ParticleEffects.HURT, player, Vector3.up, 0.5f));
        var effect = player.transform.Find("hurtParticleEffect(Clone)");
        player.transform.position = new Vector3(3, 1, 0);
        Assert.Equal(new Vector3(3, 2, 0), effect.position);
        var particles = effect.GetComponent<ParticleSystem>();
        Assert.True(particles.isPlaying);
        // With a duration of 0.5, it has stopped by 0.55s. Within another second the effect object
        // and the player's ParticleRun are removed.
        Engine.Run(0.55f);
        Assert.False(particles.isPlaying);
        Engine.Run(1);
        Assert.True(effect == null);
        Assert.Null(player.GetComponent<ParticleRun>());
    }
}

/// <summary>
/// Each test still gets the level from SceneTest but builds the objects under test itself.
/// </summary>
public class MenuTests : SceneTest
{
    /// <summary>
    /// Records every string delivered to it. It is a MonoBehaviour so that destroying its
    /// GameObject tests how EventBus drops dead subscribers.
    /// </summary>
    private class Listener : MonoBehaviour
    {
        public readonly List<string> heard = new List<string>();
        public void Hear(string message) => heard.Add(message);
    }

    [Fact]
    public void IntroFlightHoldsFliesAndGivesControlBack()
    {
        var cam = new GameObject("FlightCam").transform;
        var points = new List<Transform>();
        // Flight points at x 0, 3 and 12, all at height 5.
        foreach (var x in new[] { 0f, 3f, 12f })
        {
            points.Add(new GameObject("Point").transform);
            points[points.Count - 1].position = new Vector3(x, 5, 0);
        }
        var intro = new GameObject("Intro");
        intro.SetActive(false);
        intro.AddComponent<CameraSLERP>().Set("cam", cam).Set("player", player).Set("UIToDisable", Find("HUD")).Set("points", points);
        intro.SetActive(true);
        // At 1.9s the camera is held at the first point, with the orbit camera, movement and HUD
        // off. At 4.3s control is still off, and by 4.6s the camera is at x 12 and everything is
        // back on.
        Engine.Run(1.9f);
        Assert.False(Get<OrbitCam>().enabled || Get<Movement>().enabled);
        Assert.Null(Find("HUD"));
        Assert.Equal(new Vector3(0, 5, 0), cam.position);
        Engine.Run(2.4f);
        Assert.False(Get<OrbitCam>().enabled);
        Engine.Run(0.3f);
        Assert.Equal(12, cam.position.x, 2);
        Assert.True(Get<OrbitCam>().enabled && Get<Movement>().enabled);
        Assert.NotNull(Find("HUD"));
    }

    [Fact]
    public void TutorialTextsAdvanceWithSpaceOnceTheirWaitHasPassed()
    {
        GameObject first = new GameObject("First"), second = new GameObject("Second"), tutorial = new GameObject("Tutorial");
        first.SetActive(false);
        second.SetActive(false);
        tutorial.SetActive(false);
        var hint = new GameObject("Hint").AddComponent<Text>();
        // The first text has no wait and the second waits 1s, with a 0.5s gap between texts.
        tutorial.AddComponent<EnableAfterKey>().Set("textToEnable", new List<GameObject> { first, second })
            .Set("timeToWaitForInput", new List<float> { 0, 1 }).Set("textToIndicateContinue", hint).Set("timeBetweenLoads", 0.5f);
        tutorial.SetActive(true);
        Engine.Run(0.1f);
        Assert.True(first.activeSelf && hint.enabled);
        // Space hides the first text and the hint. A Space pressed during the gap does not skip
        // ahead, and the second text shows without its hint until its 1s wait has passed.
        Engine.Press(KeyCode.Space);
        Engine.Step();
        Assert.False(first.activeSelf || hint.enabled);
        Engine.Press(KeyCode.Space);
        Engine.Run(0.6f);
        Assert.True(second.activeSelf);
        Assert.False(hint.enabled);
        Engine.Press(KeyCode.Space);
        Engine.Run(1);
        Assert.True(second.activeSelf && hint.enabled);
    }

    [Fact]
    public void PanelsSlideSoTheTargetTakesTheCurrentPlace()
    {
        GameObject main = new GameObject("Main"), levels = new GameObject("Levels"), menu = new GameObject("Menu");
        levels.transform.position = new Vector3(10, 0, 0);
        menu.SetActive(false);
        var panels = menu.AddComponent<PanelManager>();
        panels.mainPanel = main;
        panels.levelPanel = levels;
        menu.SetActive(true);
        Engine.Step();
        // The level panel starts at x 10, so the slide shifts both panels by -10. Levels ends at 0
        // and main at -10.
        panels.SlideTo(levels);
        Engine.Run(0.6f);
        Assert.Equal(0, levels.transform.position.x, 1);
        Assert.Equal(-10, main.transform.position.x, 1);
    }

    [Fact]
    public void MenuCameraTurnsToLevelSelectAndBack()
    {
        var target = new GameObject("LevelSelect");
        target.transform.position = new Vector3(5, 0, 0);
        var cam = new GameObject("MenuCam");
        cam.SetActive(false);
        var aim = cam.AddComponent<LevelSelectCam>().Set("objectToLookAt", target);
        cam.SetActive(true);
        Engine.Step();
        // The target sits at (5,0,0) from the camera at the origin, so aiming at it gives a yaw of
        // 90°. Going back to the main menu restores identity.
        aim.AimCameraAtLevelSelect();
        Assert.Equal(90, cam.transform.rotation.eulerAngles.y, 1);
        aim.AimCameraAtMainMenu();
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, cam.transform.rotation), 1);
    }

    [Fact]
    public void SlideUIMovesBetweenStartAndEndInOneSecond()
    {
        var panel = new GameObject("Panel");
        panel.SetActive(false);
        var rect = panel.AddComponent<RectTransform>();
        var slide = panel.AddComponent<SlideUI>().Set("endPos", new Vector3(0, 100, 0));
        panel.SetActive(true);
        Engine.Step();
        slide.SlideDown();
        // At 0.5s the panel is at y 50, halfway to endPos, so the move is linear over one second.
        // SlideUp returns it to 0 in the same time.
        Engine.Run(0.5f);
        Assert.Equal(50, rect.localPosition.y, 0);
        Engine.Run(0.6f);
        Assert.Equal(100, rect.localPosition.y);
        slide.SlideUp();
        Engine.Run(1.1f);
        Assert.Equal(0, rect.localPosition.y);
    }

    [Fact]
    public void ParticlesStopOnceTheWatchedObjectIsActive()
    {
        GameObject watched = new GameObject("Watched"), sparks = new GameObject("Sparks");
        watched.SetActive(false);
        var particles = sparks.AddComponent<ParticleSystem>();
        sparks.AddComponent<DisableWhenActive>().Set("activeObject", watched).Set("ps", particles);
        // The particles play while the watched object is inactive and stop one frame after it
        // becomes active.
        Engine.Step();
        Assert.True(particles.isPlaying);
        watched.SetActive(true);
        Engine.Step();
        Assert.False(particles.isPlaying);
    }

    [Fact]
    public void ReturnToMenuLoadsTheMainMenu()
    {
        // Adding the component is enough; one frame later MainMenu is active.
        new GameObject("Return").AddComponent<ReturnToMenu>();
        Engine.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EventBusDeliversByTypeAndDropsDestroyedSubscribers()
    {
        var listener = new GameObject("Listener").AddComponent<Listener>();
        var subscription = EventBus.Subscribe<string>(listener.Hear);
        // The int published next is not delivered to a string subscriber, and nothing arrives
        // after Unsubscribe.
        EventBus.Publish("a");
        EventBus.Publish(1);
        EventBus.Unsubscribe(subscription);
        EventBus.Publish("b");
        Assert.Equal(new[] { "a" }, listener.heard);
        EventBus.Subscribe<string>(listener.Hear);
        // After the listener's object is destroyed and the frame ends, a publish reaches nothing
        // and does not fail.
        Object.Destroy(listener.gameObject);
        Engine.Step();
        EventBus.Publish("c");
        Assert.Equal(new[] { "a" }, listener.heard);
    }
}
