using UnityEngine;

/// <summary>
/// The starfield: its material alpha fades out once the day passes the fade-in percentage and back
/// in once it passes the fade-out percentage.
/// </summary>
public class StarsGator : MonoBehaviour {

	public float FadeSpeed = 0.5f;
	private int fadeOutAt = 25;
	private int fadeInAt = 75;
	private EnvironmentGator accessEG;

	public void SetFadeTime(int starfieldIn, int starfieldOut) {
		fadeOutAt = starfieldIn;
		fadeInAt = starfieldOut;
	}

	void Start() {
		accessEG = transform.parent.GetComponent<EnvironmentGator>();
	}

	void Update() {
		float day = accessEG.DayInPercentage;
		float target = (day > fadeOutAt && day < fadeInAt) ? 0f : 1f;
		Material mat = GetComponent<Renderer>().material;
		Color col = mat.GetColor("_TintColor");
		col.a = Mathf.MoveTowards(col.a, target, FadeSpeed * Time.deltaTime);
		mat.SetColor("_TintColor", col);
	}
}
