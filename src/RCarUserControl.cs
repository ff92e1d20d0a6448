/*
 * Passes on-screen input to the standard assets CarController every frame while Controlable is
 * true. Horizontal, Vertical and Jump are read as steering, throttle and handbrake, and both the
 * car and its CarAudio are enabled. When Controlable is false, the car and its audio are disabled
 * each frame instead.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class RCarUserControl : MonoBehaviour
{
    [Header("Car User Control")]
    public CarController car;
    public bool Controlable;
    [Space]
    public float Horizontal;
    public float Vertical;
    public float Brake;
    [Header("Speed")]
    public float CarCurrentSpeed;
    public float CarCurrentRPM;
    [Space]
    public bool ArrowButton = true;

    // Start is called before the first frame update
    void Start()
    {
        car = GetComponent<CarController>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Controlable == true)
        {
            car.enabled = true;
            car.GetComponent<UnityStandardAssets.Vehicles.Car.CarAudio>().enabled = true;
            Horizontal = CnControls.CnInputManager.GetAxis("Horizontal");
            Vertical = CnControls.CnInputManager.GetAxis("Vertical");
            Brake = CnControls.CnInputManager.GetAxis("Jump");
            if (car != null)
            {
                CarCurrentSpeed = car.Speed();
                // The RPM field actually holds the speed rounded to a whole number, for example
                // 42.6 becomes 43.
                CarCurrentRPM = car.Speed();
                CarCurrentRPM = Mathf.Round(CarCurrentRPM);
                // Vertical goes in as both the accel and the footbrake argument, so one stick axis
                // drives forward and backward.
                car.Move(Horizontal, Vertical, Vertical, Brake);

            }
        }
        else
        {
            car.enabled = false;
            car.GetComponent<UnityStandardAssets.Vehicles.Car.CarAudio>().enabled = false;
        }
    }
}
