using UnityEngine;

/// <summary>
/// A celestial body of EnvironmentGator's Satellites. EnvironmentGator turns it from its midnight
/// pose by the angle for the time of day.
/// </summary>
public class Satellite : MonoBehaviour {

	public enum CelestialTypes { TheSun, TheMoon }
	public enum RotationTypes { Revolution, Orbit }

	public CelestialTypes cType;
	public RotationTypes RotationType;
	public bool HasLight = true;
	public float moonStartRot;

	public bool IsMoon {
		get { return cType == CelestialTypes.TheMoon; }
	}

	/// <summary>
	/// The sun below the world, lighting upwards; the moon opposite it. A quarter of a day later the
	/// sun is at the horizon and at noon overhead.
	/// </summary>
	public void ResetToMidnightPos(float worldRadius, float distanceGroundAtmos) {
		Transform eg = GameObject.FindGameObjectWithTag("EnvGat").transform;
		EnvironmentGator accessEG = eg.GetComponent<EnvironmentGator>();
		float distance = worldRadius + distanceGroundAtmos;

		if (RotationType == RotationTypes.Revolution && !IsMoon) {
			transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			return;
		}

		Vector3 center = eg.position;
		if (!IsMoon)
			center = eg.FindChild(accessEG.GameWorldName).FindChild("SOP").position;
		transform.position = center + (IsMoon ? Vector3.up : Vector3.down) * distance;
		transform.rotation = Quaternion.LookRotation(center - transform.position, Vector3.forward);
	}
}
