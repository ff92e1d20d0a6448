// Replacement for the Standard Assets car controller and car audio, written from the scripts'
// calls: Move drives the car's Rigidbody, Speed reports the speed that results.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float acceleration = 10f;   // speed gained per second at full throttle
        public float turnRate = 30f;       // degrees per second at full lock
        public float handbrakeRate = 5f;   // share of the speed lost per second at full handbrake

        /// <summary>
        /// Accel drives forward; a negative footbrake brakes and then reverses.
        /// </summary>
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            float drive = Mathf.Clamp01(accel) + Mathf.Clamp(footbrake, -1f, 0f);
            body.velocity += transform.forward * (drive * acceleration * Time.deltaTime);
            body.velocity = Vector3.Lerp(body.velocity, Vector3.zero, Mathf.Clamp01(handbrake) * handbrakeRate * Time.deltaTime);
            transform.Rotate(0f, Mathf.Clamp(steering, -1f, 1f) * turnRate * Time.deltaTime, 0f);
        }

        // Kilometres per hour.
        public float Speed() => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
    }

    public class CarAudio : MonoBehaviour
    {
    }
}
