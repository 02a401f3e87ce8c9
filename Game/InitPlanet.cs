using UnityEngine;

/// <summary>
/// The world's own script; EnvironmentGator only holds a field of this type.
/// </summary>
public class InitPlanet : MonoBehaviour {
}
