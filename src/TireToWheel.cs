/*
 * Keeps a wheel mesh aligned with its WheelCollider and drives a skid trail beneath it. Each
 * physics step places the wheel at the ground contact and spins Wheel by rpm. Skid turns on while
 * the wheel is grounded and the speed is nonzero and between -100 and 100; SkidTrail then shows,
 * hides or replaces the trail.
 */
using UnityEngine;

public class TireToWheel : MonoBehaviour {

	public WheelCollider wheelCollider;

	public RCarController carControll;

	[Header("Wheel Rotation")]
	public GameObject Wheel;

	[Header("Skid")]
	public Transform SkidTrailPrefab;
    private Transform m_SkidTrail;

	public bool Skid;
	/// <summary>
	/// Starts false, so the first skid reuses the trail made in Start.
	/// </summary>
	private bool AbleSkid;
		
	void Start () {

		wheelCollider.GetComponent<ParticleSystem>().emissionRate = 500;

		if(SkidTrailPrefab != null){

			m_SkidTrail = Instantiate(SkidTrailPrefab);
			m_SkidTrail.parent = transform;
		}
	}
	
	void FixedUpdate () {

		UpdateWheelHeight(transform,wheelCollider);

		if(SkidTrailPrefab != null){
			
			if(carControll.SpeedoFloat <= 100 && carControll.SpeedoFloat >= -100 && carControll.SpeedoFloat != 0 && wheelCollider.isGrounded == true){

				Skid = true;

			}else{

                Skid = false;
			}
		}

		SkidTrail();
	}

	public void SkidTrail () {

		if(SkidTrailPrefab != null){
			
			if(Skid == true){
				
				// Each restart of skidding instantiates a new trail in place of the earlier one.
				if(AbleSkid == true){

					Destroy (m_SkidTrail.gameObject);
					m_SkidTrail = Instantiate (SkidTrailPrefab);
					m_SkidTrail.parent = transform;
							
					AbleSkid = false;				
				}

				m_SkidTrail.gameObject.SetActive (true);
				m_SkidTrail.localPosition = -Vector3.up * wheelCollider.radius;
				
			}else{

				m_SkidTrail.gameObject.SetActive (false);
				AbleSkid = true;
			}
		}
	}

	void UpdateWheelHeight(Transform wheelTransform,WheelCollider collider){

		Vector3 tempPosition = wheelTransform.localPosition;
        
		WheelHit hit = new WheelHit();
		if(collider.GetGroundHit(out hit)){
			
			// rpm / 60 gives turns per second, and times 360 and deltaTime gives degrees per step;
			// 120 rpm at 0.02 s is 14.4 degrees.
			Wheel.transform.Rotate(wheelCollider.rpm / 60 * 360 * Time.deltaTime, 0,0);

			float y = collider.transform.InverseTransformPoint(hit.point).y;                

			// Contact height in the collider's space plus the radius puts the wheel centre one
			// radius above the ground.
			tempPosition.y = y + collider.radius;
				
		}else{
			
			// In the air the wheel eases 5% per step toward full suspension droop.
			tempPosition = Vector3.Lerp(tempPosition,-Vector3.up * collider.suspensionDistance,0.05f);
		}

		wheelTransform.localPosition = tempPosition;
		wheelTransform.localRotation = Quaternion.Euler(0, collider.steerAngle, 90);
	}
}
