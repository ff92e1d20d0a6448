using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the straight-line distance between the checkpoint and the player, updated every frame.
/// </summary>
public class RDistanceText : MonoBehaviour {

    public Transform CheckPoint;
    public Transform PlayerPoint;
    public float Distance;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Distance = (CheckPoint.transform.position - PlayerPoint.transform.position).magnitude;
	}
}
