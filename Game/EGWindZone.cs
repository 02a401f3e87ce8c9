using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Eases a WindZone between weather presets, reaching the component through reflection by member
/// name.
/// </summary>
public class EGWindZone : MonoBehaviour {
	/// <summary>
	/// One argument array is shared, and each setter writes slot 0 before the call.
	/// </summary>
	private	object[]	m_WindZoneArgs	= new object[1];
	private Component	m_WindzoneComponent;
	private System.Type	m_WindzoneType;

	//Set the wind zone variables from the inspector
	public WeatherSettings lastWexSet;
	public WeatherSettings wexSet = WeatherSettings.Calm;
	/// <summary>
	/// x is main strength, y turbulence, z pulse magnitude and w pulse frequency.
	/// </summary>
	private Vector4 windParams;
	
	public float Speed1 = 1.0f;
	public float Speed2 = 0.6f;
	public bool PerformTransition = false;
	public bool FullAnimation = false;
	
	//Wether the parameters are finished transitionning
	bool[]	WindParamsChecks = new bool[4];
	public bool AllParamsChecked = true;
	
	//Weather the script just initialized
	bool isFirstRun = true;

	public enum WeatherSettings {LRain, HRain, LSnow, HSnow, Calm, Moderate};
	/// <summary>
	/// Accessors are called as methods by name, and the getter's cast assumes a float comes back.
	/// </summary>
	public float Radius {
		get{return (float)GetWindZoneValue("get_radius");}
		set{
				m_WindZoneArgs[0] = value;
				SetWindZoneValue("set_radius", m_WindZoneArgs);
			}
	}
	public float WindMain {
		get{return (float)GetWindZoneValue("get_windMain");}
		set{
				m_WindZoneArgs[0] = value;
				SetWindZoneValue("set_windMain", m_WindZoneArgs);
			}
	}
	public float WindTurbulence {
		get{return (float)GetWindZoneValue("get_windTurbulence");}
		set{
				m_WindZoneArgs[0] = value;
				SetWindZoneValue("set_windTurbulence", m_WindZoneArgs);
			}
	}
	public float WindPulseMagnitude {
		get{return (float)GetWindZoneValue("get_windPulseMagnitude");}
		set{
				m_WindZoneArgs[0] = value;
				SetWindZoneValue("set_windPulseMagnitude", m_WindZoneArgs);
			}
	}
	public float WindPulseFrequency {
		get{return (float)GetWindZoneValue("get_windPulseFrequency");}
		set{
				m_WindZoneArgs[0] = value;
				SetWindZoneValue("set_windPulseFrequency", m_WindZoneArgs);
			}
	}

	
	void Start() {
	  Init ();
	  windParams = new Vector4 (0.1f, 0.1f, 0.1f, 0.1f);
	  lastWexSet = this.wexSet;
	}

	/// <summary>
	/// A transition ends only when all four values have been snapped to their targets.
	/// </summary>
	void Update(){
		//Perform the transition if:
		//1. the script just initialized with a wind setting different from the default
		//2. the player changed the wind settings in the Editor
		if (isFirstRun || lastWexSet != this.wexSet)
			PerformTransition = true;
			isFirstRun = false;		
		
		// SetParameters clears PerformTransition, so a preset change restarts the transition once
		// and easing begins next frame.
		if(PerformTransition){
			//if a new transition is required, set the transition to it
			SetParameters ();
			//set all the values to unchecked, so the parameters won't do anything
			WindParamsChecks[0] = false;
			WindParamsChecks[1] = false;
			WindParamsChecks[2] = false;
			WindParamsChecks[3] = false;
			AllParamsChecked = false;
		}else if (!AllParamsChecked)
			{
			
			//if there's a transition going on and unchecked parameters remaining, lerp them
			if (!WindParamsChecks[0] && compare_float(WindMain, windParams.x) != 1)
				WindMain = Mathf.Lerp(WindMain, windParams.x, Speed1 * Time.deltaTime);
				else {
					// Lerp only approaches its target, so the value is snapped once within
					// 0.00001. With Speed1 at 1 and 60 fps, Calm 0.3 toward HSnow 4.6 gives about
					// 0.372 after the first frame.
					WindParamsChecks[0] = true;
					WindMain = windParams.x;
					}

			// Without FullAnimation only the main strength eases, and the other three jump to the
			// preset at once.
			if(FullAnimation)
				{
				//only animate the rest of the values if FullAnimation is true
				if (!WindParamsChecks[1] && compare_float(WindTurbulence, windParams.y) != 1)
					WindTurbulence = Mathf.Lerp(WindTurbulence, windParams.y, Speed2 * Time.deltaTime);
					else {WindParamsChecks[1] = true; WindTurbulence = windParams.y;}

				if (!WindParamsChecks[2] && compare_float(WindPulseMagnitude, windParams.z) != 1)
					WindPulseMagnitude = Mathf.Lerp(WindPulseMagnitude, windParams.z, Speed2 * Time.deltaTime);
					else {WindParamsChecks[2] = true; WindPulseMagnitude = windParams.z;}

				if (!WindParamsChecks[3] && compare_float(WindPulseFrequency, windParams.w) != 1)
					WindPulseFrequency = Mathf.Lerp(WindPulseFrequency, windParams.w, Speed2 * Time.deltaTime);
					else {WindParamsChecks[3] = true; WindPulseFrequency = windParams.w;}
				}
			else {
				//if not animating, just assign the parameters to the script without calculations
				WindParamsChecks[1] = true; WindTurbulence = windParams.y;
				WindParamsChecks[2] = true; WindPulseMagnitude = windParams.z;
				WindParamsChecks[3] = true; WindPulseFrequency = windParams.w;
				}
			
			//if all the values are calculated, end the transition
			if (WindParamsChecks[0] && WindParamsChecks[1] && WindParamsChecks[2] && WindParamsChecks[3])
				AllParamsChecked = true;
			}
		
		
		}

	/// <summary>
	/// Apart from Calm, which uses 0.2 for the other three values, the presets differ only in main
	/// strength. Each case records lastWexSet so Update sees no further change.
	/// </summary>
	void SetParameters() {
		//define parameters to lerp for each preset
		switch (this.wexSet)
		{
		case WeatherSettings.Calm:
			{
				windParams.x = 0.3f;
				windParams.y = 0.2f;
				windParams.z = 0.2f;
				windParams.w = 0.2f;

				PerformTransition = false;
				this.lastWexSet = this.wexSet;
				break;
			}
		case WeatherSettings.Moderate:
			{
				windParams.x = 2.4f;
				windParams.y = 0.4f;
				windParams.z = 0.8f;
				windParams.w = 0.4f;

				PerformTransition = false;
				this.lastWexSet = this.wexSet;
				break;

			}
		case WeatherSettings.LRain:
			{
				windParams.x = 3f;
				windParams.y = 0.4f;
				windParams.z = 0.8f;
				windParams.w = 0.4f;

				PerformTransition = false;
				this.lastWexSet = this.wexSet;
				break;

			}
		case WeatherSettings.HRain:
			{
				windParams.x = 4f;
				windParams.y = 0.4f;
				windParams.z = 0.8f;
				windParams.w = 0.4f;

				PerformTransition = false;
				this.lastWexSet = this.wexSet;
				break;
			}
		case WeatherSettings.LSnow:
			{
				windParams.x = 3.6f;
				windParams.y = 0.4f;
				windParams.z = 0.8f;
				windParams.w = 0.4f;

				PerformTransition = false;
				this.lastWexSet = this.wexSet;
				break;
			}
		case WeatherSettings.HSnow:
			{
				windParams.x = 4.6f;
				windParams.y = 0.4f;
				windParams.z = 0.8f;
				windParams.w = 0.4f;

				PerformTransition = false;
				this.lastWexSet = this.wexSet;
				break;
			}
		}
	}
	//function to compare floating point numbers, inspired from google search
	int compare_float(float f1, float f2)
	{
		// This returns 1 only when the values differ by strictly less than 0.00001.
		float precision = 0.00001f;

		 if (((f1 - precision) < f2) && 
			((f1 + precision) > f2))
		 {
			return 1;
		 } else {
			return 0;
		 }
	}

	
	//The rest is wind reflection things, what we want to do is to cache the wind reflection class so we don't keep re-fetching it
	public void Init()
	{
		// The component is looked up by type name. If none is found, the script disables itself
		// and Update never runs.
		m_WindzoneComponent = GetComponent("WindZone");
		if(m_WindzoneComponent == null) {
			Debug.LogError("Could not find a wind zone to link to: " + this);
			enabled = false;
			return;
		}
		
		// The type is cached so the getters and setters don't fetch it again on each call.
		m_WindzoneType = m_WindzoneComponent.GetType();
	}
	
	void SetWindZoneValue(string MemberName, object[] args) {
		m_WindzoneType.InvokeMember (MemberName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, m_WindzoneComponent, args);
	}
	
	object GetWindZoneValue(string MemberName) {
		return m_WindzoneType.InvokeMember (MemberName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, m_WindzoneComponent, null);
	}
}
