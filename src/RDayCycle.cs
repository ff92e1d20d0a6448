/*
 * Steps through parallel arrays of sky textures, sun intensities and ambient colours. Each step
 * happens after TimePerFrame seconds, run by a coroutine that restarts itself once Start has begun
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RDayCycle : MonoBehaviour {

	[Header("RDayCycle")]
	
	public bool DayCycle;

	[Space]
	public Light DirectionalLight;
	public Material SkyMaterial;

	public float TimePerFrame;

	[Space]
	public Texture[] SkyBoxFrames;
	public float[] SunInsanityFrames;
	public Color[] SkyColourPerFrame;

	[Space]
	public int SkyNum;
	public int InsanityNum;
	public int SkyColourNum;
	
	void Start () {

		if(DayCycle == true){


			StartCoroutine(DayCycleFrames(TimePerFrame));
		}
	}

	IEnumerator DayCycleFrames (float FrameTime) {

		SkyNum += 1;
		
		InsanityNum += 1;

		SkyColourNum += 1;

		// Indices wrap to 1, not 0, so element 0 is never applied here; with 4 frames and a start
		// of 0 the order is 1, 2, 3, 1.
		if(SkyNum >= SkyBoxFrames.Length){

			SkyNum = 1;	
		}

		if(InsanityNum >= SunInsanityFrames.Length){

			InsanityNum = 1;	
		}

		if(SkyColourNum >= SkyColourPerFrame.Length){

			SkyColourNum = 1;	
		}

		yield return new WaitForSeconds(FrameTime);
		
		SkyMaterial.mainTexture = SkyBoxFrames[SkyNum];

		DirectionalLight.intensity = SunInsanityFrames[InsanityNum];
        
		RenderSettings.ambientSkyColor = SkyColourPerFrame[SkyColourNum];

		// Restarts with the current TimePerFrame, so ChangeFrameTime takes effect from the next
		// step.
		StartCoroutine(DayCycleFrames(TimePerFrame));
	}

	public void ChangeFrameTime (float time) {
		
		TimePerFrame = time;
	}
}
