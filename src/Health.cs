/*
 * Handles damage and death. DealDamage hurts any collider with the configured tag that enters its
 * trigger. FallDamage turns hard landings on ground into damage, unless the object was on a rope
 * within the last second. Health subtracts rounded damage and, when it runs out, runs a single
 * death sequence. That sequence disables movement and the camera, freezes the body, and plays a
 * sound and a particle effect chosen by the damage-type string. After dyingAnimTime it either
 * reloads the scene or destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DealDamage : MonoBehaviour
{
    [SerializeField] private float damageToDeal = 1.0f;
    [SerializeField] private string objectTagToDamage = "Player";
    [SerializeField] private string damageType = "Default";
    private bool debug = true;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == objectTagToDamage)
        {
            // The tagged object must carry a Health component, because the result of GetComponent
            // is used directly.
            other.gameObject.GetComponent<Health>().DealDamage(damageType, damageToDeal);

            if (debug) Debug.Log(gameObject.name + " dealt " + damageToDeal + " HP to " + other.name);
        }
    }
}

public class FallDamage : MonoBehaviour
{
    [SerializeField] private float damageVelocityThreshhold = 15f;
    [SerializeField] private float speedToDamageFactor = 1f;
    private bool climbingRecently;
    private Health health;
    private float lastClimbTime;
    private RopeClimb ropeClimb;

    private void Start()
    {
        health = GetComponent<Health>();
        ropeClimb = GetComponent<RopeClimb>();
    }

    private void Update()
    {
        // While attached, the timestamp is refreshed every frame, so climbingRecently stays true
        // until one second after letting go of the rope.
        if (ropeClimb.IsAttached())
        {
            climbingRecently = true;
            lastClimbTime = Time.time;
        }
        else if (Time.time - lastClimbTime > 1f)
        {
            climbingRecently = false;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // The fixed 15 only gates the landing sound; damage also needs the speed to exceed
        // damageVelocityThreshhold, so raising that field above 15 gives landings that make a
        // sound without hurting.
        if (other.gameObject.CompareTag("Ground") && Mathf.Abs(other.relativeVelocity.y) > 15.0f && !climbingRecently)
        {
            SoundManager.PlaySound(SoundEffect.Fall);
            if (Mathf.Abs(other.relativeVelocity.y) > damageVelocityThreshhold)
                health.DealDamage("Fall", speedToDamageFactor * other.relativeVelocity.y);
        }
    }
}

public class Health : MonoBehaviour
{
    public bool dead;

    [SerializeField] private float healthPoints = 1.0f;
    [SerializeField] private float dyingAnimTime;

    [SerializeField] private bool
        reloadOnDeath;

    private Movement movement;
    private Rigidbody rb;
    private Animator anim;
    private OrbitCam orbitCam;

    private void Start()
    {
        movement = GetComponent<Movement>();
        rb = GetComponent<Rigidbody>();
        orbitCam = GetComponent<OrbitCam>();
        anim = GetComponent<Animator>();
    }

    private void Death(string damageObject)
    {
        // Guards against repeated damage after death starting the effects and coroutines again.
        if (dead) return;

        dead = true;

        if (movement != null) movement.enabled = false;

        // Kinematic stops physics from moving the body during the dying animation.
        rb.isKinematic = true;

        if (orbitCam != null) orbitCam.enabled = false;

        if (anim != null) anim.SetTrigger("Die");

        if (damageObject == "Water")
        {
            SoundManager.PlaySound(SoundEffect.Water);
            EventBus.Publish(new ParticleEffectEvent(ParticleEffects.WATER, gameObject, dyingAnimTime));
        }

        // "Water" gets its own effect; damage types other than "Default", "Fall" and "Water" play
        // no particles at all.
        if (damageObject == "Default" || damageObject == "Fall")
            EventBus.Publish(new ParticleEffectEvent(ParticleEffects.HURT, gameObject, dyingAnimTime));

        if (reloadOnDeath)
        {
            StartCoroutine(WaitToReload());
            SoundManager.PlaySound(SoundEffect.GameOver);
        }
        else
        {
            Debug.Log("AAAAHHHHHHHHHHHHHHH");
            StartCoroutine(WaitToDestroy());
        }
    }

    public void DealDamage(string damageObject, float damage)
    {
        // Damage is rounded before it is subtracted, so 0.4 removes nothing, and Mathf.Round sends
        // halves to the even number, so 2.5 removes 2.
        healthPoints -= Mathf.Round(damage);

        if (CompareTag("Player") && damageObject == "Default") SoundManager.PlaySound(SoundEffect.Hurt);

        // The 0.5 threshold treats reaching zero as death; for example, 1 HP hit for 0.6 rounds to
        // 1, leaves 0, and dies.
        if (healthPoints < 0.5f) Death(damageObject);
    }

    private IEnumerator WaitToReload()
    {
        yield return new WaitForSeconds(dyingAnimTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(dyingAnimTime);
        Destroy(gameObject);
    }
}
