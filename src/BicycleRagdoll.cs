using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BicycleRagdoll : MonoBehaviour {

	public Rigidbody Bicycle;
	public GameObject Player;
	public GameObject PlayerRagdoll;
	
	void Start () {
		
	}
	
	void Update () {
		// Drag of exactly 0.1 marks the crash; any other value restores the rider and hides the
		// ragdoll.
		if(Bicycle.drag == 0.1f){
			// The swap starts once, while the rider is still shown, so the ragdoll then falls freely.
			if(Player.activeSelf){
				Player.SetActive(false);
				StartCoroutine (Up());
			}
		}else{
			Player.SetActive(true);
			PlayerRagdoll.SetActive(false);
		}
	}
	
	IEnumerator Up () {
		yield return new WaitForSeconds (0.01f);
		// The ragdoll takes the rider's pose only if the crash drag still holds after the delay.
		if(Bicycle.drag == 0.1f){
			PlayerRagdoll.SetActive(true);
			PlayerRagdoll.transform.position = Player.transform.position;
			PlayerRagdoll.transform.rotation = Player.transform.rotation;
		}
	}
}
