using UnityEngine;

/// <summary>
/// A cloud formation: parent of its EGClouds and of the OCStart marker. The clouds take their
/// colour gradient and base colour from here.
/// </summary>
public class ACF : MonoBehaviour {
	public Gradient CloudsColorGradient;
	public Color CloudsBaseColor = Color.gray;
}
