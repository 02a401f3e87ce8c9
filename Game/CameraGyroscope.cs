using UnityEngine;

//Attach this script to your camera in order to use the Gyroscope on your device 
//If you have trouble with your camera, you can create a new parent object that you 
//eulerAngle (90, 90, 0) and parent your camera to it, and set its revert the rotFix 360-degree 

public class CameraGyroscope : MonoBehaviour
{
    private Quaternion camRot;
    private Quaternion rotFix;
    private Gyroscope gyro;

    void Start()
    {
        gyro = Input.gyro;
        // Attitude only reports real values once the gyro is enabled.
        gyro.enabled = true;

        GameObject camParent = new GameObject("CamParent");
        camParent.transform.position = this.transform.position;
        this.transform.parent = camParent.transform;

        // The parent's (90, 90, 0) turn maps the device's gyro axes onto world axes.
        camParent.transform.eulerAngles = new Vector3(90f, 90f, 0f);

        // (0, 0, 1, 0) is a 180-degree turn about Z, applied after the attitude every frame.
        rotFix = new Quaternion(0, 0, 1, 0);

        this.transform.localRotation = rotFix;
    }

    void Update()
    {
        camRot = gyro.attitude * rotFix;
        this.transform.localRotation = camRot;
    }
}
