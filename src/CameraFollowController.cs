/*
 * Each physics step, turns the camera toward objectToFollow and then eases it toward an offset
 * point given in the target's local axes.
 */
using UnityEngine;

public class CameraFollowController : MonoBehaviour {

    public Transform objectToFollow;

    public Vector3 offset;
    
    public float followSpeed = 10;

    public float lookSpeed = 10;


    public void LookAtTarget () {
        Vector3 _lookDirection = objectToFollow.position - transform.position;
        Quaternion _rot = Quaternion.LookRotation(_lookDirection, Vector3.up);
        // Blend factor is lookSpeed times the step time, so 10 with a 0.02 s step turns 20% of the
        // remaining angle per call; products of 1 or more snap straight to the target.
        transform.rotation = Quaternion.Lerp(transform.rotation, _rot, lookSpeed * Time.deltaTime);
    }

    public void MoveToTarget () {
        // offset x, y and z are measured along the target's right, up and forward, so the point
        // turns with the target.
        Vector3 _targetPos = objectToFollow.position + 
                            objectToFollow.forward * offset.z + 
                            objectToFollow.right * offset.x + 
                            objectToFollow.up * offset.y;
        transform.position = Vector3.Lerp(transform.position, _targetPos, followSpeed * Time.deltaTime);

    }


    private void FixedUpdate () {
        LookAtTarget();
        MoveToTarget();
    }

}
