using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Moves the ambience mixer to the zones' snapshot weights and the weather mixer to the snapshot of
/// the weather, and makes the container of the audio zones under the EnvGat object.
/// </summary>
public class AmbienceAudioGator : MonoBehaviour {
	public AudioMixer AmbienceMixer;
	public AudioMixerSnapshot[] AmbienceSnapshots;
	public AudioMixer WeatherMixer;
	public float WeatherTransitionTime = 5f;

	void Awake() {
		EGAudioZonesGator.Instance.Initialize(transform);
	}

	public void SetAmbMixerSnapshot(float[] weights, float transitionTime) {
		AmbienceMixer.TransitionToSnapshots(AmbienceSnapshots, weights, transitionTime);
	}

	public void SetWeatherMixerSnapShots(string weatherName) {
		AudioMixerSnapshot snapshot = WeatherMixer.FindSnapshot(weatherName);
		if (snapshot != null)
			snapshot.TransitionTo(WeatherTransitionTime);
	}
}
