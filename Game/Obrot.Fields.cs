using System;
using UnityEngine;

// The fields of Obrot: the view's yaw and pitch, their values at touch start, the touch points,
// and the zoom speeds.
public partial class Obrot : MonoBehaviour
{
	public float xAngle;
	public float yAngle;
	public float xAngTemp;
	public float yAngTemp;
	public Vector2 firstpoint;
	public Vector2 secondpoint;
	public float perspectiveZoomSpeed;
	public float orthoZoomSpeed;
	public Vector3 v3Rotate;
	public float min;
	public float max;
}
