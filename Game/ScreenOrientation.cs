/*
 * A component whose Start is empty, so it has no effect.
 */
using UnityEngine;

public class ScreenOrientation : MonoBehaviour
{
    void Start()
    {
    }
}
