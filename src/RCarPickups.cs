/*
 * Calls SpeedUp on a car entering this trigger when UseSpeedUp is set, the collider has CarTag and
 * it carries an RCarController.
 */
using UnityEngine;

public class RCarPickups : MonoBehaviour {
	
	[Header("SpeedUp")]
	public bool UseSpeedUp;
	
	public string CarTag = "Car";

	void Start () {
		
	}
	
	void Update () {
		
	}

	void OnTriggerEnter(Collider col){

		if(UseSpeedUp == true){
			if(col.CompareTag(CarTag)){
				
				RCarController car = col.GetComponent<RCarController>();

				if(car != null){
					
					car.SpeedUp();
				}
			}
		}
	}
}
