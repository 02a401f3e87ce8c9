/*
 * Builds sky sphere layers under one container object placed at the EnvGat object's origin: the
 * layers from EnvironmentGator's GS arrays, plus an optional starfield sphere and an optional dome
 * top. Every frame it moves each active sphere's _TintColor alpha toward a target and turns the
 * spheres that have a rotation speed. The target comes from the weather and, for timed spheres,
 * from the day percentage. Spheres exist only after Initialize, which also reads the environment
 * and atmosphere references that Update and PerformHookUp use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GSpheresGator builds the sky sphere layers that EnvironmentGator's GSpheres settings describe, a
/// starfield sphere and a dome top, under one container; every frame it fades and turns them.
/// </summary>
public class GSpheresGator : MonoBehaviour {
	private static GSpheresGator instance;

	/// <summary>
	/// Holds per-sphere settings, copied from EnvironmentGator when the sphere is built. Alphas
	/// holds the target alpha for clear weather, for partly cloudy weather and for any other
	/// weather, in that order.
	/// </summary>
	private class Sphere {
		public Transform T;
		public Material Mat;
		public Vector3 Alphas;      // clear, cloudy, overcast
		public float AlphaSpeed;
		public bool ByTime;
		public Vector2 InOut;       // day percentages: shown from x, hidden from y
		public bool StarfieldTimes; // hidden from x, shown again from y
		public float HiddenAlpha;
		public float RotSpeed;
		public bool UseFixColor;
		public Color FixColor;
	}

	private EnvironmentGator accessEG;
	private AtmosGator accessAtmosG;
	private readonly List<Sphere> spheres = new List<Sphere>();

	public void Initialize(Transform egTransform, bool starfield, int layers, bool domeTop) {
		transform.parent = egTransform;
		transform.localPosition = Vector3.zero;
		accessEG = egTransform.GetComponent<EnvironmentGator>();
		accessAtmosG = egTransform.GetComponent<AtmosGator>();
		EnvironmentGator eg = accessEG;
		float radius = eg.WorldRadius;

		for (int i = 0; i < layers; i++) {
			if (!eg.GSEnableDisable[i])
				continue;
			// Every GS array is read at index i, so each array must be at least layers long. A
			// layer switched off in GSEnableDisable makes no object. Scale is WorldRadius plus the
			// fine scale: a radius of 100 with a fine scale of 2 gives 102.
			Sphere s = Add("GSphere_" + eg.GSpheresIDs[i], eg.GSpheresMaterials[i], radius + eg.GSFineScales[i]);
			s.T.localEulerAngles = eg.GSpheresRotations[i];
			s.Alphas = eg.GSpheresAlphas[i];
			s.AlphaSpeed = eg.GSpheresAlphaSpeeds[i];
			s.ByTime = eg.GSpheresActivateByTime[i];
			s.InOut = eg.GSpheresInOutTimes[i];
			s.RotSpeed = eg.GSHasRotation[i] ? eg.GSRotSpeeds[i] : 0f;
			s.UseFixColor = eg.GSUseFixColor[i];
			s.FixColor = eg.GSFixColors[i];
		}

		if (starfield) {
			Sphere s = Add("GSphere_Starfield", eg.StarfieldGSMat, radius);
			s.Alphas = Vector3.one * eg.StarfieldGSAlphaMax;
			s.HiddenAlpha = eg.StarfieldGSAlphaMin;
			s.AlphaSpeed = eg.StarfieldGSAlphaSpeed;
			s.ByTime = true;
			s.StarfieldTimes = true;
			s.InOut = new Vector2(eg.StarfieldIN, eg.StarfieldOUT);
			s.UseFixColor = true;
			s.FixColor = Color.white;
		}

		if (domeTop) {
			Sphere s = Add("GSphere_DomeTop", eg.DomeTopMat, radius + eg.DomeTopFineScale);
			s.T.localPosition = eg.DomeTopPosition;
			s.Alphas = eg.DomeTopAlphas;
			s.AlphaSpeed = 50f;
			s.RotSpeed = eg.DomeTopHasRotation ? eg.DomeTopRotSpeed : 0f;
			s.UseFixColor = true;
			s.FixColor = Color.white;
		}
		// Sets each new sphere's tint to its target at once, so the first frames do not fade in
		// from the material's stored alpha.
		PerformHookUp(true);
	}

	private Sphere Add(string name, Material mat, float scale) {
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>().material = mat;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one * scale;
		Sphere s = new Sphere { T = go.transform, Mat = mat };
		spheres.Add(s);
		return s;
	}

	void Update() {
		foreach (Sphere s in spheres) {
			if (!s.T.gameObject.activeInHierarchy)
				continue;
			Color col = s.Mat.GetColor("_TintColor");
			// AlphaSpeed is counted in hundredths of alpha per second. A speed of 20 moves alpha
			// 0.2 per second, so going from 0.6 to 0.1 takes 2.5 s.
			col.a = Mathf.MoveTowards(col.a, TargetAlpha(s), s.AlphaSpeed * 0.01f * Time.deltaTime);
			s.Mat.SetColor("_TintColor", Tint(s, col.a));
			if (s.RotSpeed != 0f)
				s.T.Rotate(Vector3.up, s.RotSpeed * Time.deltaTime, Space.Self);
		}
	}

	private float TargetAlpha(Sphere s) {
		float alpha = s.Alphas.z;
		if (accessAtmosG.WeatherNow == AtmosGator.WeatherStatuses.clear)
			alpha = s.Alphas.x;
		else if (accessAtmosG.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy)
			alpha = s.Alphas.y;
		if (!s.ByTime)
			return alpha;
		float day = accessEG.DayInPercentage;
		// With x <= y the window is [x, y): 25 to 80 shows the sphere at 50 and hides it at 90.
		// With x > y the window wraps past midnight: 80 to 20 shows it at 90 and at 10. A hidden
		// layer or dome fades to HiddenAlpha, which stays 0 for them.
		bool shown = s.InOut.x <= s.InOut.y ? (day >= s.InOut.x && day < s.InOut.y) : (day >= s.InOut.x || day < s.InOut.y);
		// For the starfield the window is reversed: it shows at or below StarfieldIN and at or
		// above StarfieldOUT, and in between it fades only down to StarfieldGSAlphaMin.
		if (s.StarfieldTimes)
			shown = day <= s.InOut.x || day >= s.InOut.y;
		return shown ? alpha : s.HiddenAlpha;
	}

	private Color Tint(Sphere s, float alpha) {
		// The gradient is read at the day percentage over 100, so a day at 50 % reads the gradient
		// key at 0.5.
		Color col = s.UseFixColor ? s.FixColor : accessEG.GSGradientOne.Evaluate(accessEG.DayInPercentage / 100f);
		col.a = alpha;
		return col;
	}

	/// <summary>
	/// false hides the spheres before a time jump; true shows them set straight for the new time.
	/// </summary>
	public void PerformHookUp(bool done) {
		foreach (Sphere s in spheres) {
			s.T.gameObject.SetActive(done);
			if (done)
				s.Mat.SetColor("_TintColor", Tint(s, TargetAlpha(s)));
		}
	}

	public void OnApplicationQuit() {
		DestroyInstance();
	}

	/// <summary>
	/// Clears the static reference, so the next Instance call builds a new object.
	/// </summary>
	public void DestroyInstance() {
		instance = null;
	}

	public static GSpheresGator Instance {
		get {
			if (instance == null) {
				// Made on first use with no spheres; Initialize then moves it under the EnvGat
				// object.
				instance = new GameObject("GSpheresGator").AddComponent<GSpheresGator>();
			}
			return instance;
		}
	}
}
