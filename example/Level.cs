/*
 * Builds the first level's objects in code and rebuilds them each time a scene of that name loads.
 * Load resets the engine to this scene, hooks the rebuild on sceneLoaded and builds once. Build
 * creates objects through the local Make and Prefab helpers, wires the scripts to each other
 * through fields and reflective Set calls, and activates the collected root objects only at its
 * end. Prefabs are taken out of the scene as they are made and serve only as sources for copies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the level scene in code as its scene file would: objects named, tagged and on the layers
/// under which the scripts look them up, fields set as the inspector would, built inactive and
/// activated once set.
/// </summary>
public static class Level
{
    /// <summary>
    /// Only a loaded scene of this name is built, so the Level2 and Cutscene1 loads set at the exit
    /// leave an empty scene.
    /// </summary>
    public const string Name = "Level1";

    /// <summary>
    /// Starts the level afresh, and builds it again whenever it is loaded again (a reload after a
    /// death); any other scene is left empty.
    /// </summary>
    public static void Load()
    {
        // Reset drops every sceneLoaded handler, so the rebuild hook has to be added after it, and
        // calling Load again replaces the hook instead of adding a second.
        Engine.Reset(Name);
        SceneManager.sceneLoaded += scene =>
        {
            // Runs once the old scene's unkept root objects are gone, so the rebuild starts from a
            // scene holding only kept objects.
            if (scene.name == Name) Build();
        };
        Build();
    }

    public static void Build()
    {
        var roots = new List<GameObject>();

        GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", GameObject parent = null, bool active = true)
        {
            var made = new GameObject(name) { tag = tag };
            // A root starts inactive so that components added later don't wake before their fields
            // are set; a child gets only its parent and waits on that root.
            if (parent == null) made.SetActive(false);
            else made.transform.parent = parent.transform;
            // World position, set after parenting: Top at (6, 12, 0) sits twelve units above Rope
            // at (6, 0, 0).
            made.transform.position = new Vector3(x, y, z);
            // With active: false the object never joins roots, so it stays off after the final
            // loop, even as a child like PauseMenu.
            if (!active) made.SetActive(false);
            else if (parent == null) roots.Add(made);
            return made;
        }

        GameObject Prefab(string name, string tag = "Untagged")
        {
            // Dropped from the engine's object list, so frames and overlap queries skip it.
            return Engine.Prefab(new GameObject(name) { tag = tag });
        }

        var camera = Make("Camera");
        var player = Make("Player", 0, 1, 0, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<Animator>();
        player.AddComponent<Movement>();
        player.AddComponent<OrbitCam>().cam = camera.transform;
        player.AddComponent<Control>();
        var inventory = player.AddComponent<Inventory>();
        inventory.startingItems = new List<string>();
        var rock = Prefab("Rock", "Stone");
        rock.AddComponent<Rigidbody>();
        rock.AddComponent<Collider>();
        player.AddComponent<ItemLogic>().rockPref = rock;
        var interaction = player.AddComponent<Interaction>();
        player.AddComponent<RopeClimb>();
        player.AddComponent<WallClimb>();
        // Set writes the named field by reflection, private too, and returns the component to
        // chain; a misspelt name throws MissingFieldException.
        player.AddComponent<Health>().Set("reloadOnDeath", true).Set("dyingAnimTime", 2f);
        player.AddComponent<FallDamage>();

        Make("SoundManager").AddComponent<SoundManager>();
        var effects = Make("ParticleEffectManager").AddComponent<ParticleEffectManager>();
        // Each name is both the prefab's name and the manager field it fills.
        foreach (var effect in new[] { "craftingParticleEffect", "waterDeathEffect", "hurtParticleEffect", "jumpParticleEffect" })
        {
            var prefab = Prefab(effect);
            prefab.AddComponent<ParticleSystem>();
            effects.Set(effect, prefab);
        }
        Make("BackgroundMusic").AddComponent<PersistentObject>();

        var hud = Make("HUD");
        var fade = Make("ScreenFade", parent: hud);
        fade.AddComponent<Image>();
        var screenFade = fade.AddComponent<ScreenFade>();
        Make("GameManager").AddComponent<GameManager>().Set("screenFade", screenFade);
        var pauseManager = Make("PauseManager").AddComponent<PauseManager>().Set("interaction", interaction);
        pauseManager.pauseMenu = Make("PauseMenu", parent: hud, active: false);
        var toast = Make("Toast", parent: hud);
        toast.AddComponent<RectTransform>();
        toast.AddComponent<ToastManager>();
        Make("ToastText", parent: toast).AddComponent<Text>();
        var bar = Make("CraftingProgressBar", parent: hud);
        bar.AddComponent<CraftingProgressBar>();
        Make("Bar", parent: bar).AddComponent<Image>();
        Make("Text", parent: bar).AddComponent<Text>();
        // Five slots, slot i showing inventory index i, 0 to 4.
        for (var i = 0; i < 5; i++)
        {
            var slot = Make("Slot" + i, parent: hud);
            var render = slot.AddComponent<RenderSlot>();
            render.inventory = inventory;
            render.slotToShow = i;
            Make("Highlight", parent: slot);
            Make("Background", parent: slot).AddComponent<Image>();
            Make("Mark", parent: slot);
            Make("Icon", parent: slot).AddComponent<Image>();
            Make("Text", parent: slot).AddComponent<Text>();
        }

        foreach (var (item, x) in new[] { ("Stick", 2f), ("Stone", 3f), ("Rope", 4f) })
        {
            var pickup = Make(item + "Pickup", x, 1, -2);
            pickup.AddComponent<Collider>();
            pickup.AddComponent<Pickup>().itemName = item;
        }
        Make("Ground", tag: "Ground").AddComponent<Collider>();
        // Stays inactive here; the placement point below holds it as the object to place.
        var bridge = Make("Bridge", 0, 0, 4, active: false);
        bridge.AddComponent<Collider>();
        bridge.AddComponent<ParticleSystem>();
        var point = Make("BridgePoint", 0, 1, 1.5f);
        // Only objects on this layer match an OverlapSphere masked to Interactable.
        point.layer = LayerMask.NameToLayer("Interactable");
        point.AddComponent<Collider>();
        point.AddComponent<ParticleSystem>();
        point.AddComponent<PlacementPoint>().placementObject = bridge;
        var rope = Make("Rope", 6, 0, 0, "Rope");
        rope.AddComponent<Collider>();
        Make("Bottom", 6, 0, 0, parent: rope);
        Make("Top", 6, 12, 0, parent: rope);
        Make("Wall", -4, 2, 0, "Climbable").AddComponent<Collider>();

        var enemy = Make("Enemy", 20, 0, 20, "Enemy");
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<Collider>();
        enemy.AddComponent<EnemyMovement>();
        enemy.AddComponent<Health>().Set("dyingAnimTime", 1f);
        var bat = Make("Bat", -10, 3, -10);
        bat.AddComponent<Rigidbody>();
        bat.AddComponent<Collider>();
        bat.AddComponent<BatMovement>();
        var trap = Make("Trap", 10, 0, 10);
        trap.AddComponent<Collider>();
        var trapRock = Make("TrapRock", 10, 3, 10, parent: trap);
        var trapRope = Make("TrapRope", 10, 5, 10, parent: trap);
        trap.AddComponent<Trap>().Set("rockTransform", trapRock.transform).Set("ropeTransform", trapRope.transform);
        var door = Make("Door", 3, 0, -8, active: false);
        var button = Make("Switch", 3, 0, -6);
        button.AddComponent<Collider>();
        button.AddComponent<SwitchLogic>().door = door;
        var water = Make("Water", -6, 0, 6);
        water.AddComponent<Collider>();
        water.AddComponent<DealDamage>().Set("damageType", "Water");
        var shadow = Make("Shadow");
        shadow.AddComponent<Projector>();
        shadow.AddComponent<Shadow>().player = player;
        var exit = Make("LevelExit", 0, 0, 20);
        exit.AddComponent<Collider>();
        exit.AddComponent<LevelProgress>().Set("sceneToLoad", "Level2").Set("intermediateSceneToLoad", "Cutscene1").Set("screenFade", screenFade);

        // Last, once every reference is set, roots are switched on in creation order.
        roots.ForEach(root => root.SetActive(true));
    }
}
