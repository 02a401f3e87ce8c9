using UnityEngine;

/// <summary>
/// Fades the view in from black when the scene starts.
/// </summary>
public class CameraFade : MonoBehaviour {

	public float FadeTime = 2f;
	public float Alpha = 1f;
	private Texture2D black;

	void Awake() {
		black = new Texture2D(1, 1);
		black.name = "black";
	}

	void Update() {
		Alpha = Mathf.MoveTowards(Alpha, 0f, Time.deltaTime / FadeTime);
	}

	void OnGUI() {
		if (Alpha <= 0f)
			return;
		GUI.color = new Color(0f, 0f, 0f, Alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
		GUI.color = Color.white;
	}
}
