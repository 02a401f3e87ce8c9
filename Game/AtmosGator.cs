using UnityEngine;

/// <summary>
/// The weather engine, beside EnvironmentGator on the object tagged EnvGat. It holds the weather,
/// its forecast, the season and the temperature, moves the forecast in on a weather change, and
/// hands the weather on every frame to the clouds of the formation (ACF) and to the ElementsGator.
/// </summary>
public class AtmosGator : MonoBehaviour {

	public enum WeatherStatuses { clear, partlyCloudy, overcast, lightRain, heavyRain, lightSnow, heavySnow }
	public enum Seasons { Summer, Autumn, Winter, Spring }
	public enum WeatherEngineTypes { Dyn, Fix }
	/// <summary>
	/// The chance that a change of the time of day starts a weather change: 25, 50, 75 or 100 %.
	/// </summary>
	public enum WexChangeProbabilities { Low, Medium, High, Always }
	public enum TemperaturesForecast { aug, dim, stable }

	public WeatherStatuses WeatherNow;
	public WeatherStatuses WeatherForecast;
	public Seasons CurrentSeason;
	public WeatherEngineTypes WexType;
	public WexChangeProbabilities wexChangeProbabilty;
	public float Temperature;
	public TemperaturesForecast TempForeCast = TemperaturesForecast.stable;

	// Clouds
	public bool SimEGClouds = true;
	public GameObject ACF;
	public bool KGGInternal;
	public float OvcAlphaClear = 0f, OvcAlphaCloudy = 0.5f, OvcAlphaOvc = 1f;
	public float OvcL1AlphaClear = 0f, OvcL1AlphaCloudy = 0.4f, OvcL1AlphaOvc = 0.9f;
	public float OvcL2AlphaClear = 0f, OvcL2AlphaCloudy = 0.3f, OvcL2AlphaOvc = 0.8f;
	public float OvcL3AlphaClear = 0f, OvcL3AlphaCloudy = 0.2f, OvcL3AlphaOvc = 0.7f;

	// Skybox cubemaps that SwitchSkyBoxTex and SwitchSkyBoxTex1 put into the skybox material.
	public Cubemap[] SkyBoxCubeMaps;

	// Degrees Celsius by season (Summer, Autumn, Winter, Spring) and the change each weather brings.
	public float[] SeasonTemperatures = { 26f, 13f, -2f, 15f };
	public float[] WeatherTemperatureOffsets = { 3f, 1f, -1f, -3f, -5f, -6f, -8f };

	private EnvironmentGator accessEG;
	private ElementsGator accessElements;
	private static readonly float[] changeChances = { 0.25f, 0.5f, 0.75f, 1f };

	/// <summary>
	/// The gradient the clouds read: the formation's CloudsColorGradient.
	/// </summary>
	public Gradient ACFGradient {
		get { return ACF.GetComponent<ACF>().CloudsColorGradient; }
	}

	void OnEnable() {
		EGEventsManager.OnToDChanged += TimeOfDayChanged;
	}

	void OnDisable() {
		EGEventsManager.OnToDChanged -= TimeOfDayChanged;
	}

	void Start() {
		accessEG = transform.GetComponent<EnvironmentGator>();
		SetTemperatures();
		// The clouds' gradient ramps start from the time of day, as after a time jump.
		if (SimEGClouds) {
			PrepareCloudsForHookUp(false);
			PrepareCloudsForHookUp(true);
		}
	}

	void Update() {
		if (SimEGClouds && ACF != null) {
			int ovc = 2;
			if (WeatherNow == WeatherStatuses.clear)
				ovc = 0;
			else if (WeatherNow == WeatherStatuses.partlyCloudy)
				ovc = 1;
			foreach (EGClouds cloud in ACF.GetComponentsInChildren<EGClouds>())
				cloud.SendMessage("Alpha", ovc);
		}

		if (accessElements == null)
			accessElements = FindObjectOfType<ElementsGator>();
		if (accessElements != null)
			accessElements.SetCurrentPrecipitation(PrecipitationType(), accessEG.CheckForClearWeatherForecast());
	}

	// 0 no precipitation, 1 light rain, 2 heavy rain, 3 light snow, 4 heavy snow.
	private int PrecipitationType() {
		switch (WeatherNow) {
		case WeatherStatuses.lightRain: return 1;
		case WeatherStatuses.heavyRain: return 2;
		case WeatherStatuses.lightSnow: return 3;
		case WeatherStatuses.heavySnow: return 4;
		default: return 0;
		}
	}

	private void TimeOfDayChanged() {
		if (WexType == WeatherEngineTypes.Dyn && accessEG != null && Random.value < changeChances[(int)wexChangeProbabilty])
			accessEG.StartWCS();
	}

	private float TemperatureFor(WeatherStatuses weather) {
		return SeasonTemperatures[(int)CurrentSeason] + WeatherTemperatureOffsets[(int)weather];
	}

	private void SetTemperatures() {
		Temperature = TemperatureFor(WeatherNow);
		float next = TemperatureFor(WeatherForecast);
		if (next > Temperature)
			TempForeCast = TemperaturesForecast.aug;
		else if (next < Temperature)
			TempForeCast = TemperaturesForecast.dim;
		else
			TempForeCast = TemperaturesForecast.stable;
	}

	/// <summary>
	/// The forecast becomes the weather now; Dyn draws a new forecast, Fix keeps it.
	/// </summary>
	public void StartWeatherChangeSequence() {
		WeatherNow = WeatherForecast;
		if (WexType == WeatherEngineTypes.Dyn)
			WeatherForecast = (WeatherStatuses)Random.Range(0, 7);
		SetTemperatures();
		EGEventsManager.Instance.TrigOnWexChanged();
	}

	/// <summary>
	/// Before a time jump (false) each cloud resets its ramp; after it (true) each cloud takes the new time.
	/// </summary>
	public void PrepareCloudsForHookUp(bool perform) {
		foreach (EGClouds cloud in ACF.GetComponentsInChildren<EGClouds>()) {
			if (perform)
				cloud.PerformHookUp();
			else
				cloud.PrepareForHookUp();
		}
	}

	public void SwitchSkyBoxTex(int index) {
		RenderSettings.skybox.SetTexture("_Tex", SkyBoxCubeMaps[index]);
	}

	public void SwitchSkyBoxTex1(int index) {
		RenderSettings.skybox.SetTexture("_Tex2", SkyBoxCubeMaps[index]);
	}
}
