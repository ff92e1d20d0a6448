/*
 * Keeps car health from collisions and turns low health into smoke, fire and an explosion. A
 * collision while carDotProduct is at or above MaxSpeedParticles costs one point, spawns
 * short-lived smoke and spark clones at every contact point, and runs Damage. Damage turns on
 * effects at health thresholds and calls CarBlast at zero. CarBlast throws the player out through
 * RCar's ExitRagdoll, swaps the body for dummy pieces, disables the car and kills the player.
 */
using UnityEngine;

public class RCarDamage : MonoBehaviour
{
    public RCarController Car; //This is for Get Carrunning speed
    public float MaxSpeedParticles = 6; // Car Run in this speed then - this script will run
    public RCar CarManager; //Car Manager - is for disable and enable
    [Header("Car Damaged Props")]
    public float CarHealth = 1000;
    [Header("Plarticle Manager")]
    public GameObject Spark;
    public GameObject Smoke;
    /// <summary>
    /// Gates Damage. CarBlast clears it, so the blast happens once.
    /// </summary>
    public bool CarDamage;
    public GameObject FrontSmoke;
    public GameObject FrontFire;
    public GameObject Blast;
    public GameObject[] DummyCarBody;
    public GameObject CarBody;
    public RPlayerDead PlayerDead;
    bool Ragdoll;

    void Start()
    {
        Ragdoll = false;
        //Disable Car Damage Particles while If the are here - The camera is bad
        if (CarDamage)
        {
            FrontFire.SetActive(false);
            FrontSmoke.SetActive(false);
            Blast.SetActive(false);
        }
    }

    void Update()
    {
        // Ragdoll is set only by CarBlast and never cleared, so after a blast ActivateRagdoll is
        // requested every frame.
        if (Ragdoll == true)
        {
            CarManager.player.GetComponent<Invector.vCharacterController.vRagdoll>().ActivateRagdoll();
        }
    }
    void CarBlast()
    {
        // Started by name, so it reaches RCar's private ExitRagdoll coroutine.
        CarManager.StartCoroutine("ExitRagdoll"); //Call from Car Manager for Disable or Enable Something
        CarDamage = false;
        Blast.SetActive(true);
        for (int i = 0; i < DummyCarBody.Length; i++)
        {
            DummyCarBody[i].SetActive(true);
        }
        CarBody.SetActive(false);
        Car.enabled = false;
        CarManager.enabled = false;
        PlayerDead.RestartFromCheckpoint = false;
        PlayerDead.Die();
        Ragdoll = true;
    }
    void Damage()
    {
        if (CarDamage)
        {
            if (CarHealth <= 150)
            {
                FrontSmoke.SetActive(true);
            }

            if (CarHealth <= 75)
            {
                FrontFire.SetActive(true);
            }
            if (CarHealth <= 0)
            {
                CarBlast();
            }
        }
    }
    private void OnCollisionEnter(Collision info)
    {
        // Below this value a collision costs nothing and spawns no effects.
        if (Car.carDotProduct >= MaxSpeedParticles)
        {
            CarHealth -= 1;
            Damage();

            foreach (ContactPoint contact in info.contacts)
            {
                GameObject SmokeClone = Instantiate(Smoke, contact.point, Quaternion.identity);
                Destroy(SmokeClone, 1.0f);

            }
            foreach (ContactPoint contact in info.contacts)
            {
                GameObject SparkClone = Instantiate(Spark, contact.point, Quaternion.identity);
                Destroy(SparkClone, 0.4f);
            }
        }
    }
}
