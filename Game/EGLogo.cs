using UnityEngine;

public class EGLogo : MonoBehaviour {

	Transform myT;
	public bool UfoLogo;
	public Vector3 direction;
	public bool Rotate = true;
	public float rotationSpeed = 0.5f;
	public float flySpeed = 1f;

	// Use this for initialization
	void Start () {
	
		myT = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Rotate)
			myT.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime, Space.Self);

		if (UfoLogo) {

			// Reverse once x leaves the ±12 world-unit band, unless already heading back in.
			if ((myT.position.x > 12 && direction.x > 0) || (myT.position.x < -12 && direction.x < 0))
				direction *= -1;

			// World space keeps the drift straight while the logo spins.
			myT.Translate(direction * flySpeed * Time.deltaTime, Space.World);
		}
	}
}
