using UnityEngine;

/// <summary>
/// Kept across scene loads: the clock hour, season, weather and forecast that a scene ends with,
/// for the next scene's EnvironmentGator to start from.
/// </summary>
public class SceneLoadManager : MonoBehaviour {
	private static SceneLoadManager instance;

	public float startAt;
	public string season;
	public string currentWex;
	public string forecast;

	public void Initialize() {
		DontDestroyOnLoad(gameObject);
	}

	public void StoreValues(float hour, string seasonName, string weather, string forecastWeather) {
		startAt = hour;
		season = seasonName;
		currentWex = weather;
		forecast = forecastWeather;
	}

	public static SceneLoadManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SceneLoadManager>();
			}
			if (instance == null) {
				instance = new GameObject("SceneLoadManager").AddComponent<SceneLoadManager>();
			}
			return instance;
		}
	}
}
