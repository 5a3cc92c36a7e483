using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's level scene afresh and runs its first frame; the helpers send what the
/// engine and the Input System would.
/// </summary>
public abstract class SceneTest
{
    protected readonly GameObject player;
    protected readonly Inventory inventory;

    protected SceneTest()
    {
        Level.Load();
        Engine.Step();
        player = GameObject.Find("Player");
        inventory = player.GetComponent<Inventory>();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected T Get<T>() => player.GetComponent<T>();
    protected void Send(string message, object value = null) => player.SendMessage(message, new InputValue(value));
    protected void Touch(string name) => Engine.Trigger(player, Find(name));

    protected void Land(string name, float speed = 0, string message = "OnCollisionEnter")
    {
        Engine.Collide(message, player, Find(name), new Vector3(0, speed, 0), Vector3.up);
        Engine.Collide("OnCollisionStay", player, Find(name), Vector3.zero, Vector3.up);
    }

    protected bool Played(SoundEffect sound) => player.GetComponents<AudioSource>().Any(s => s.played.name == sound.ToString());

    /// <summary>
    /// Picks up both items, marks them and waits out the crafting.
    /// </summary>
    protected void Craft(string first, string second, float wait = 5.1f)
    {
        Touch(first + "Pickup");
        Touch(second + "Pickup");
        Send("OnMarkSlot");
        Send("OnSelectSlot", -1f);
        Send("OnMarkSlot");
        Engine.Run(wait);
    }
}
