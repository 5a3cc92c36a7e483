using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WalkMovesAlongThePlayersYaw()
    {
        Engine.Reset("Level1");
        var walker = new GameObject("Player");
        // The object is kept inactive while Rigidbody and Movement are added. As a result, the
        // stub's AddComponent does not wake each component on its own, and SetActive(true) wakes
        // them together.
        walker.SetActive(false);
        var body = walker.AddComponent<Rigidbody>();
        walker.AddComponent<Movement>();
        // A yaw of 90 turns forward (0, 0, 1) into (1, 0, 0), so the forward input (0, 1) is
        // expected to drive the body along +x at speed 5 with no z part after 0.1 s.
        walker.transform.rotation = Quaternion.Euler(0, 90, 0);
        walker.SetActive(true);
        walker.SendMessage("OnMove", new InputValue(new Vector2(0, 1)));
        Engine.Run(0.1f);
        Assert.Equal(5, body.velocity.x, 3);
        Assert.Equal(0, body.velocity.z, 3);
    }
}

public class PlayerSceneTests : SceneTest
{
    [Fact]
    public void WalkSoundsOnGroundButNotUpSteepSlopes()
    {
        var ledge = new GameObject("Ledge") { tag = "Ground" };
        ledge.AddComponent<Collider>();
        Land("Ground");
        // The normal (1, 0.5, 0) lies about 63.4 degrees from up (cos = 0.5 / √1.25 ≈ 0.447), a
        // steep face. With the earlier Ground landing in place, the walk is still expected to
        // reach speed 5 and to play Walk on exactly one AudioSource over 0.9 s.
        Engine.Collide("OnCollisionStay", player, ledge, Vector3.zero, new Vector3(1, 0.5f, 0));
        Send("OnMove", new Vector2(0, 1));
        Engine.Run(0.9f);
        Assert.Equal(5, Get<Rigidbody>().velocity.magnitude, 3);
        Assert.Single(player.GetComponents<AudioSource>(), s => s.played.name == "Walk");
        // Once the Ground contact also turns steep, no walkable contact is left. After the
        // velocity is zeroed, one step with the forward input still held must not speed the body
        // up again.
        Engine.Collide("OnCollisionStay", player, Find("Ground"), Vector3.zero, new Vector3(1, 0.5f, 0));
        Get<Rigidbody>().velocity = Vector3.zero;
        Engine.Step();
        Assert.Equal(Vector3.zero, Get<Rigidbody>().velocity);
    }

    [Fact]
    public void OrbitCamFollowsBehindAndTurnsThePlayer()
    {
        // Here 54 units of horizontal look are expected to turn the player by 9 degrees, one
        // degree per 6 units, while the camera stays 5 away from the player.
        Send("OnLook", new Vector2(54, 0));
        Engine.Step();
        var cam = Find("Camera").transform;
        Assert.Equal(5, Vector3.Distance(cam.position, player.transform.position), 3);
        Assert.Equal(9, player.transform.rotation.eulerAngles.y, 2);
        // 900 units of vertical look go far past any pitch. The z check below expects the pitch to
        // stop at 89 degrees.
        Send("OnLook", new Vector2(0, 900));
        Engine.Step();
        Assert.Equal(player.transform.position.y, cam.position.y, 3);
        // Turning the camera position by −9 degrees of yaw undoes the player's 9 degree turn. The
        // resulting z is compared with −5·cos 89° ≈ −0.087.
        Assert.Equal(-5 * System.Math.Cos(89 * Mathf.Deg2Rad), (Quaternion.Euler(0, -9, 0) * cam.position).z, 3);
    }

    [Fact]
    public void MoveSetsAnimatorInputs()
    {
        // (0.6, 0.8) has length √(0.36 + 0.64) = 1, which is the MoveSpeed expected beside the two
        // raw axis values.
        Send("OnMove", new Vector2(0.6f, 0.8f));
        var anim = Get<Animator>();
        Assert.Equal(0.6f, anim.GetFloat("MoveHorizontal"), 3);
        Assert.Equal(0.8f, anim.GetFloat("MoveVertical"), 3);
        Assert.Equal(1, anim.GetFloat("MoveSpeed"), 3);
    }

    [Fact]
    public void PauseTogglesAndALevelChangeResumes()
    {
        var pause = PauseManager.Instance;
        // Pausing is expected to stop time, show the menu, free the cursor and block interaction,
        // and a second OnPause undoes all four.
        Send("OnPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.pauseMenu.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(Get<Interaction>().allow);
        Send("OnPause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.pauseMenu.activeSelf);
        Assert.True(Get<Interaction>().allow);
        // After pausing again, a LevelChangeEvent alone must resume the game and lock the cursor,
        // with no further OnPause.
        Send("OnPause");
        EventBus.Publish(new LevelChangeEvent("Level2"));
        Assert.False(pause.isPaused);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void PickupAddsEquipsAndHides()
    {
        // The pickup puts Stick in the list and equips it. Find then yields null because no active
        // object named StickPickup remains.
        Touch("StickPickup");
        Assert.Equal(new[] { "Stick" }, inventory.GetItems());
        Assert.Equal("Stick", inventory.GetEquippedItem());
        Assert.Null(Find("StickPickup"));
    }

    [Fact]
    public void SelectAndScrollStepOneSlotWithoutWrap()
    {
        Touch("StickPickup");
        Touch("StonePickup");
        // The slot index arrives as a float. A scroll of −120 steps one slot down and +120 one
        // slot up. Selecting −1 while on slot 0 leaves slot 0, since nothing wraps.
        Send("OnSelectSlot", 1f);
        Assert.Equal(1, inventory.GetEquippedSlot());
        Send("OnScrollSlot", new Vector2(0, -120));
        Assert.Equal(0, inventory.GetEquippedSlot());
        Assert.True(Played(SoundEffect.ItemSwitch));
        Send("OnSelectSlot", -1f);
        Assert.Equal(0, inventory.GetEquippedSlot());
        Send("OnScrollSlot", new Vector2(0, 120));
        Assert.Equal("Stone", inventory.GetEquippedItem());
    }

    [Fact]
    public void MarkingARecipePairCraftsAfterItsTime()
    {
        Craft("Stick", "Stone", 0);
        Assert.True(Played(SoundEffect.ItemAssemble));
        Assert.NotNull(player.transform.Find("craftingParticleEffect(Clone)"));
        Assert.NotNull(Find("CraftingProgressBar"));
        // While crafting runs, selecting slot 1 is ignored and a second Craft(0, 1) call returns
        // false.
        Send("OnSelectSlot", 1f);
        Assert.Equal(0, inventory.GetEquippedSlot());
        Assert.False(inventory.Craft(0, 1));
        // After 4.8 s the pair is untouched, and 0.2 s more gives the equipped Pickaxe, so
        // crafting ends between 4.8 and 5.0 s.
        Engine.Run(4.8f);
        Assert.Equal(new[] { "Stick", "Stone" }, inventory.GetItems());
        Engine.Run(0.2f);
        Assert.Equal(new[] { "Pickaxe" }, inventory.GetItems());
        Assert.Equal("Pickaxe", inventory.GetEquippedItem());
    }

    [Fact]
    public void MarkingAProductAloneTakesItApart()
    {
        Craft("Stick", "Stone");
        // The Pickaxe from Craft, marked on its own, splits back into Stick and Stone with the
        // disassemble sound. Marking once more leaves those two items as they are.
        Send("OnMarkSlot");
        Assert.Equal(new[] { "Stick", "Stone" }, inventory.GetItems());
        Assert.True(Played(SoundEffect.ItemDisassemble));
        Send("OnMarkSlot");
        Assert.Equal(new[] { "Stick", "Stone" }, inventory.GetItems());
    }

    [Fact]
    public void InventoryRules()
    {
        // Marking with an empty inventory must not throw. The two Sticks are then marked as a
        // pair, and 5.1 s, longer than the craft time above, still leaves both, since Stick with
        // Stick makes nothing.
        inventory.MarkSlot();
        inventory.AddItem("Stick");
        inventory.AddItem("Stick");
        inventory.MarkSlot();
        Send("OnSelectSlot", -1f);
        Send("OnMarkSlot");
        Engine.Run(5.1f);
        Assert.Equal(new[] { "Stick", "Stick" }, inventory.GetItems());
        inventory.AddItem("Rope");
        inventory.EquipSlot(0);
        // Once Rope is added and slot 0 is equipped, removing one Stick is expected to leave slot
        // 1 equipped.
        inventory.RemoveItem("Stick");
        Assert.Equal(1, inventory.GetEquippedSlot());
    }

    [Fact]
    public void CraftingBarFillsOverTheEventsTime()
    {
        var bar = Find("HUD").transform.Find("CraftingProgressBar").gameObject;
        Assert.False(bar.activeSelf);
        // 0.99 s of the 2 s event is 0.495 of the time. The text reads 50% while the fill matches
        // 0.49 to two places, and by 2.09 s the bar is hidden again.
        EventBus.Publish(new CraftingProgressBarEvent(2));
        Engine.Run(0.99f);
        Assert.Equal("50%", bar.transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(0.49f, bar.transform.Find("Bar").GetComponent<Image>().fillAmount, 2);
        Engine.Run(1.1f);
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void StickJumpsOnlyFromTheGround()
    {
        Touch("StickPickup");
        // Without a ground contact the stick gives no jump. After landing on Ground and Ledge and
        // then leaving Ground, the Ledge contact alone allows the jump of 8 upward with sound,
        // animator flag and particles, while the bridge point stays empty.
        Send("OnInteract");
        Assert.Equal(0, Get<Rigidbody>().velocity.y);
        Land("Ground");
        new GameObject("Ledge") { tag = "Ground" }.AddComponent<Collider>();
        Land("Ledge");
        Engine.Collide("OnCollisionExit", player, Find("Ground"), Vector3.zero, Vector3.up);
        Send("OnInteract");
        Assert.Equal(8, Get<Rigidbody>().velocity.y);
        Assert.True(Played(SoundEffect.Jump));
        Assert.True(Get<Animator>().GetBool("Jump"));
        Assert.NotNull(player.transform.Find("jumpParticleEffect(Clone)"));
        Assert.False(Find("BridgePoint").GetComponent<PlacementPoint>().IsPlaced());
    }

    [Fact]
    public void StoneIsThrownAwayFromTheCamera()
    {
        Touch("StonePickup");
        Send("OnInteract");
        var rock = Find("Rock(Clone)");
        // The rock appears within 0.2 of the player and flies up and along +z, with no x part.
        Assert.True(Vector3.Distance(rock.transform.position, player.transform.position) < 0.2f);
        var velocity = rock.GetComponent<Rigidbody>().velocity;
        Assert.True(velocity.z > 0 && velocity.y > 0);
        Assert.Equal(0, velocity.x, 3);
    }

    [Fact]
    public void BridgeIsPlacedAndTakenBack()
    {
        // Crafting Rope with Stick gives the Bridge item. OnInteract places it on the BridgePoint,
        // and a second OnInteract plus a step takes it back into the inventory. From (0, 1, −5),
        // interacting no longer places it.
        Craft("Rope", "Stick", 3.1f);
        var point = Find("BridgePoint");
        var bridge = point.GetComponent<PlacementPoint>().placementObject;
        Send("OnInteract");
        Assert.True(bridge.activeSelf);
        Assert.Empty(inventory.GetItems());
        Assert.True(bridge.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Played(SoundEffect.PlaceItem));
        Send("OnInteract");
        Engine.Step();
        Assert.False(bridge.activeSelf);
        Assert.Equal(new[] { "Bridge" }, inventory.GetItems());
        Assert.True(Played(SoundEffect.RemoveItem));
        Assert.True(point.GetComponent<ParticleSystem>().isPlaying);
        player.transform.position = new Vector3(0, 1, -5);
        Send("OnInteract");
        Assert.False(bridge.activeSelf);
    }

    [Fact]
    public void RopeCarriesThePlayerUpAndLetsGoAtTheTop()
    {
        // Touching the rope attaches the player, turns gravity off and sets ClimbingRope, and one
        // step then puts the player at (6, 1, 0).
        Touch("Rope");
        var climb = Get<RopeClimb>();
        Assert.True(climb.isAttached);
        Assert.False(Get<Rigidbody>().useGravity);
        Assert.True(Get<Animator>().GetBool("ClimbingRope"));
        Engine.Step();
        Assert.Equal(new Vector3(6, 1, 0), player.transform.position);
        Send("OnMove", new Vector2(0, 1));
        // Rising from y 1 to about 5 in 0.4 s is about 10 units per second. The player still holds
        // on at 0.9 s, and by 1.3 s has let go at the top with Movement enabled again.
        Engine.Run(0.4f);
        Assert.Equal(5, player.transform.position.y, 1);
        Engine.Run(0.5f);
        Assert.True(Played(SoundEffect.ClimbRope));
        Assert.True(climb.isAttached);
        Engine.Run(0.4f);
        Assert.False(climb.isAttached);
        Assert.True(Get<Movement>().enabled);
    }

    [Fact]
    public void RopeLetsGoOnInteractOrWhenItGoes()
    {
        Touch("Rope");
        // OnInteract lets go at once. Deactivating the rope object lets go after the next step.
        Send("OnInteract");
        Assert.False(Get<RopeClimb>().isAttached);
        Touch("Rope");
        Find("Rope").SetActive(false);
        Engine.Step();
        Assert.False(Get<RopeClimb>().isAttached);
    }

    [Fact]
    public void PickaxeHooksOntoClimbableWalls()
    {
        var climb = Get<WallClimb>();
        // Without a Pickaxe the wall contact does not hook, and after crafting one the same
        // contact does.
        Engine.Collide("OnCollisionEnter", player, Find("Wall"), Vector3.zero, new Vector3(1, 0, 0));
        Assert.False(climb.isHooked);
        Craft("Stick", "Stone");
        Engine.Collide("OnCollisionEnter", player, Find("Wall"), Vector3.zero, new Vector3(1, 0, 0));
        Assert.True(climb.isHooked);
        Assert.True(Get<Animator>().GetBool("ClimbingWall"));
        Send("OnMove", new Vector2(0, 1));
        Send("OnLook", new Vector2(600, 0));
        Engine.Step();
        // A yaw of 270 turns forward into (−1, 0, 0), against the contact normal (1, 0, 0), even
        // after 600 units of look. Forward input climbs at 4 upward, and landing on Ground
        // unhooks.
        Assert.Equal(270, player.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(4, Get<Rigidbody>().velocity.y, 3);
        Land("Ground");
        Assert.False(climb.isHooked);
    }

    [Fact]
    public void ShadowShowsOnlyInTheAir()
    {
        // The projector shows while the player is airborne and is disabled one step after landing.
        var projector = Find("Shadow").GetComponent<Projector>();
        Assert.True(projector.enabled);
        Land("Ground");
        Engine.Step();
        Assert.False(projector.enabled);
    }

    [Fact]
    public void SlotsShowNameIconStateAndMark()
    {
        Touch("StickPickup");
        Touch("StonePickup");
        Send("OnMarkSlot");
        Engine.Step();
        Transform stick = Find("Slot0").transform, stone = Find("Slot1").transform, empty = Find("Slot2").transform;
        Assert.Equal("Stick", stick.Find("Text").GetComponent<Text>().text);
        Assert.Equal("Stick", stick.Find("Icon").GetComponent<Image>().sprite.name);
        // Both sides become Color through the stub's Color32 conversion, e.g. 179 / 255 ≈ 0.702,
        // and Color equality allows a squared difference below 9.99e-11. The backgrounds tell
        // apart a filled Stick slot (179), the marked Stone slot (255) and an empty slot (210),
        // all with alpha 230.
        Assert.Equal(new Color32(179, 179, 179, 230), stick.Find("Background").GetComponent<Image>().color);
        Assert.Equal(new Color32(255, 255, 255, 230), stone.Find("Background").GetComponent<Image>().color);
        Assert.True(stone.Find("Mark").gameObject.activeSelf);
        Assert.False(stick.Find("Mark").gameObject.activeSelf);
        Assert.Equal("", empty.Find("Text").GetComponent<Text>().text);
        Assert.False(empty.Find("Icon").GetComponent<Image>().enabled);
        Assert.Equal(new Color32(210, 210, 210, 230), empty.Find("Background").GetComponent<Image>().color);
    }

    [Fact]
    public void SoundPlaysOnThePlayerForTheClipsLength()
    {
        // The Jump clip plays at volume 0.5. Its AudioSource still exists at 0.25 s and is gone by
        // 0.35 s, so the source lasts between those two times.
        SoundManager.PlaySound(SoundEffect.Jump);
        Assert.Equal("Jump", Get<AudioSource>().played.name);
        Assert.Equal(0.5f, Get<AudioSource>().playedVolume);
        Engine.Run(0.25f);
        Assert.NotNull(Get<AudioSource>());
        Engine.Run(0.1f);
        Assert.Null(Get<AudioSource>());
    }
}
