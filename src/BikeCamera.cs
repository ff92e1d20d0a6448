/*
 * Keeps a camera behind the bike, lets the player swing it around by a yaw offset, and widens the
 * field of view as speed rises. FixedUpdate reads physics and input to set the target heading and
 * offset. LateUpdate then damps the camera's yaw and height toward that target and points the
 * camera at the bike.
 */
using UnityEngine;



public class BikeCamera : MonoBehaviour
{
	
	
	public Transform bike;
	public GameObject camerai;
	public Animator camAnim;
	public float targetHeight = 0;
	public bool rotate = false;
	Vector3 rotationVector = Vector3.zero;
	public Rigidbody bikeRigid;
	public float distance = 6.4f;
	public float height = 1.4f;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;
	public float zoom = 0.5f;
	public float DefaultFOV = 60.0f;
	
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		
	}
	
	void LateUpdate()
	{
		
		// targetHeight serves as a yaw offset in degrees added to the captured bike heading, not
		// as a height.
		float wantedRotationAngle = rotationVector.y + targetHeight;
		float wantedHeight = bike.position.y + height;
		
		
		float currentRotationAngle = transform.eulerAngles.y;
		
		float currentHeight = transform.position.y;
		
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		
		
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target				
		transform.position = bike.position;
		// With yaw 0 and distance 6.4, the camera sits 6.4 units along world -Z from the bike.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		
		
		// Set the height of the camera
		Vector3 tempVector;
		tempVector = transform.position;
		tempVector.y = currentHeight;
		transform.position = tempVector;
		
		// Always look at the target
		transform.LookAt(bike);
	}
	
	
	void FixedUpdate()
	{
		
		
		
		
		Vector3 localVelocity = bike.InverseTransformDirection(bikeRigid.velocity);
		
		
		
		// Layer 2 weight grows with speed and reaches 1 at 250; a sleeping body resets it to 0.
		camAnim.SetLayerWeight(2, bikeRigid.velocity.magnitude / 250);
		
		if(bikeRigid.IsSleeping()){
			camAnim.SetLayerWeight(2, 0);
		}

	
		

		// While reversing faster than 2 with rotate on, the heading stays frozen so the camera
		// does not swing to the front.
		if (localVelocity.z >= -2 || !rotate) {
			
			rotationVector.y = bike.eulerAngles.y;
		}
		
		//Change FOV
		float acc = bike.GetComponent<Rigidbody>().velocity.magnitude;
		camerai.GetComponent<Camera>().fieldOfView = DefaultFOV + acc * zoom;
		
		
		if (Application.isMobilePlatform) {
			foreach (Touch touch in Input.touches){
				if(touch.position.x >= Screen.width / 2){
					if(touch.position.x > Screen.width / 2){
						
						targetHeight += touch.deltaPosition.x * 2.0f;
					}
				}
			}
		} else {
			
			
			targetHeight += Input.GetAxis("XX") * 3.0f;
		}
		targetHeight += Input.GetAxis("XX") * 3.0f;
		

		if(localVelocity.z > 5.0f){
			// Above 5 forward, the offset returns to zero at 80 degrees per second.
			targetHeight = Mathf.MoveTowards (targetHeight, 0, 80 * Time.deltaTime);
		}

		
	
		
		
		
		
		
	
		
		
		// Wraps the offset into the range -180 to 180, so 190 becomes -170.
		if (targetHeight > 180) {
			targetHeight -= 360;
		}
		
		if (targetHeight < -180) {
			targetHeight += 360;
		}
	}
}
