/*
 * Turns the attached camera with a one-finger drag and zooms it with a two-finger pinch. When a
 * touch begins, it stores the start point and the current angles. Each move then rebuilds the
 * rotation from those stored values plus the drag offset, scaled to the screen size.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Obrot : MonoBehaviour
{
	public Obrot()
	{
		this.xAngle = 180;
		this.perspectiveZoomSpeed = 0.5f;
		this.orthoZoomSpeed = 0.5f;
		this.v3Rotate = Vector3.zero;
		this.min = -50;
		this.max = 50;
	}
	public virtual void Start()
	{
		this.xAngle = 160;
		this.yAngle = 0;
		this.v3Rotate.y = Mathf.Clamp(this.v3Rotate.y, this.min, this.max);
		this.transform.localEulerAngles = this.v3Rotate;
		this.transform.rotation = Quaternion.Euler(this.yAngle, this.xAngle, 0);
	}
	public virtual void Update()
	{
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				this.firstpoint = Input.GetTouch(0).position;
				// Saving the angles here makes each move relative to the drag start, so offsets do
				// not pile up from frame to frame.
				this.xAngTemp = this.xAngle;
				this.yAngTemp = this.yAngle;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				this.secondpoint = Input.GetTouch(0).position;
				// A drag across the full screen width to the right lowers yaw by 90 degrees. A
				// full-height drag upward raises pitch by 60 degrees.
				this.xAngle = this.xAngTemp - (this.secondpoint.x - this.firstpoint.x) * 90 / Screen.width;
				this.yAngle = this.yAngTemp + (this.secondpoint.y - this.firstpoint.y) * 60 / Screen.height;
				this.transform.rotation = Quaternion.Euler(this.yAngle, this.xAngle, 0);
			}
		} else {
			if (Input.touchCount == 2) {
				var touchZero = Input.GetTouch(0);
				var touchOne = Input.GetTouch(1);
				var touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				var touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
				var prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				var currentMagnitude = (touchZero.position - touchOne.position).magnitude;
				// This is positive when the fingers move together, so pinching in zooms out by
				// enlarging the view.
				var difference = prevMagnitude - currentMagnitude;
				if (this.GetComponent<Camera>().orthographic) {
					this.GetComponent<Camera>().orthographicSize = this.GetComponent<Camera>().orthographicSize + difference * this.orthoZoomSpeed;
					// The size never drops below 0.1, so it stays positive.
					this.GetComponent<Camera>().orthographicSize = Mathf.Max(this.GetComponent<Camera>().orthographicSize, 0.1f);
				} else {
					this.GetComponent<Camera>().fieldOfView = this.GetComponent<Camera>().fieldOfView + difference * this.perspectiveZoomSpeed;
					this.GetComponent<Camera>().fieldOfView = Mathf.Clamp(this.GetComponent<Camera>().fieldOfView, 30, 130);
				}
			}
		}
	}
	public virtual void Main()
	{
	}
}
