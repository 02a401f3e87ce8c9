using UnityEngine;
using System.Collections.Generic;


public class KeysGator {
	private static KeysGator instance;
	private GradientColorKey[] gradColAdjusted; 	//Color keys of the gradient to adjust
	private GradientAlphaKey[] gradAlphaAdjusted;
	private Keyframe[] newKframes;

	public KeysGator() {

	}
	
	public void Initialize() {
	}
	
	public void KeysGatorUpdate() {

	}

	/// <summary>
	/// The gradient is changed in place. Alpha keys are copied unchanged, and for other seasons
	/// colour key times are only clamped.
	/// </summary>
	public void AdjustGradientKeys(Gradient grad, float shcInCent, AtmosGator.Seasons season) {

		//Create copies of the arrays for changes/adjustments and initialize to right size
		gradColAdjusted = new GradientColorKey[grad.colorKeys.Length];
		gradAlphaAdjusted = new GradientAlphaKey[grad.alphaKeys.Length];


		//Copy given gradient keys to the buffer/copy arrays to adjust in the loop and path them to the gradient
		grad.colorKeys.CopyTo(gradColAdjusted, 0);
		grad.alphaKeys.CopyTo(gradAlphaAdjusted, 0);

		//The key time is basically the distance to adjust the time with (in percentage as a float, big/small cheating)
		for (int i = 0; i < grad.colorKeys.Length; i++) {

			if (season == AtmosGator.Seasons.Summer) {

				// Keys exactly at 0.5 match neither branch and keep their time, so the midpoint
				// stays fixed while both halves move.
				if (grad.colorKeys[i].time < 0.5f) {
					// Summer moves early keys earlier and late keys later, widening the middle
					// span. With shcInCent 0.1, a key at 0.3 goes to 0.2 and one at 0.7 to 0.8.
					gradColAdjusted[i].time = grad.colorKeys[i].time - shcInCent;
				}
				else if (grad.colorKeys[i].time > 0.5f) {
					gradColAdjusted[i].time = grad.colorKeys[i].time + shcInCent;
				}

			}
			else if (season == AtmosGator.Seasons.Winter) {

				if (grad.colorKeys[i].time < 0.5f) {
					// Winter moves both halves towards 0.5 instead. With shcInCent 0.1, 0.3
					// becomes 0.4 and 0.7 becomes 0.6.
					gradColAdjusted[i].time = grad.colorKeys[i].time + shcInCent;
				}
				else if (grad.colorKeys[i].time > 0.5f) {
					gradColAdjusted[i].time = grad.colorKeys[i].time - shcInCent;
				}

			}

			//Clamping for the bounds
			if (gradColAdjusted[i].time > 1) {
				gradColAdjusted[i].time = 1.0f;
			}
			else if (gradColAdjusted[i].time < 0) {
				gradColAdjusted[i].time = 0.0f;
			}

			//Finally assign the adjusted and currently only time changed colors to the gradient and replace the current one
			grad.SetKeys(gradColAdjusted, gradAlphaAdjusted);

		}

		//Finally clear copied arrays when necessary to prevent unnecessary garbage
		gradColAdjusted = null;
		gradAlphaAdjusted = null;

	}


	/// <summary>
	/// Keys are edited on a copy and assigned back as a whole, since AnimationCurve.keys returns a
	/// copy. Other seasons leave every key as it was.
	/// </summary>
	public void AdjustCurveKey(AnimationCurve curve, float shcInCent, AtmosGator.Seasons season) {

		//Create a buffer copy for adjusting the curve keys and initialize to right size
		newKframes = new Keyframe[curve.length];

		//Copy and store all the keys of the passed in curve to them ("clone" clean up)
		curve.keys.CopyTo(newKframes, 0);

		//Handle the passed in curve and keys according to the season
		for (int i = 0; i < curve.length; i++) {

			if (season == AtmosGator.Seasons.Summer) {

				//Make sure the first keyframe is at 0
				if (i == 0) {
					// First and last keys are pinned to 0 and 1 whatever their original time, so
					// the curve spans the whole cycle.
					newKframes[i].time = 0.0f;
				}
				//Make sure the last one is at the end of a possible timeline (24h day here)
				else if (i == curve.length - 1) {
					newKframes[i].time = 1.0f;
				}
				//Then go with the rest of the keyframes in between first & last
				//First half of one sidereal day (color wise), so before the mirror point at 0.5f
				else if (curve[i].time < 0.5f) {
					newKframes[i].time = curve[i].time - shcInCent;

					//Clamp downwards at least to 0 in the natural timeline
					if (newKframes[i].time <= 0.0f) {
						newKframes[i].time = 0.0f;
					}
				}
				//Reverse part of the first sidereal, so it's looped already (one timeline does fit color wise into 24h)
				else if (curve[i].time > 0.5f) {
					newKframes[i].time = curve[i].time + shcInCent;

					//Clamp upwards, so again not over the 24h possible timeline for a day/night cycle color wise
					if (newKframes[i].time >= 1.0f) {
						newKframes[i].time = 1.0f;
					}
				}

			}
			else if (season == AtmosGator.Seasons.Winter) {

				if (i == 0) {
					newKframes[i].time = 0.0f;
				}

				else if (i == curve.length - 1) {
					newKframes[i].time = 1.0f;
				}

				else if (curve[i].time < 0.5f) {
					newKframes[i].time = curve[i].time + shcInCent;
					
					if (newKframes[i].time <= 0.0f) {
						newKframes[i].time = 0.0f;
					}
				}
				else if (curve[i].time > 0.5f) {
					newKframes[i].time = curve[i].time - shcInCent;

					if (newKframes[i].time >= 1.0f) {
						newKframes[i].time = 1.0f;
					}
				}

			}

		}

		//Finally assign the adjusted time keys to the new Keyframes to the curve to replace
		curve.keys = newKframes;	
	
		//And finally clear the time buffer for garbage prevention
		newKframes = null;	
	}


	public static KeysGator Instance {
		get {
			if (instance == null) {
				instance = new KeysGator();
			}
			return instance;
		}
	}

	public void OnApplicationQuit() {
		DestroyInstance();
	}

	public void DestroyInstance() {
		// The next Instance access creates a fresh object.
		instance = null;
	}
}
