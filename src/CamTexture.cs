/*
 * Starts a 160x120, 10 fps webcam capture, preferring the first front-facing device, shows it as
 * this object's main texture, and spins the object every frame.
 */
using UnityEngine;

public class CamTexture : CalletorBehaviour 
{
	void Start()
	{
		print("Cameras available: ----------------------------");
		WebCamDevice[] devices = WebCamTexture.devices;
		 
		 WebCamTexture WC = new WebCamTexture(160, 120, 10);
		for (int i=0; i<devices.Length;i++)
		 {
            DebugUtils.Log(i + ": " + devices[i].name);
            // The loop stops at the first front-facing device; if there is none, deviceName stays
            // unset and the default camera is used.
            if (devices[i].isFrontFacing)
            {
                WC.deviceName = devices[i].name; 
                print ("This is front facing, so we have tried to request it.");
                break; 
            }
		}
		WC.Play();
		renderer.material.mainTexture = WC;
	}
	void Update()
	{
		transform.Rotate(new Vector3(4,8,2) * Time.deltaTime);
	}
}
