/*
 * Opens the given address through the platform's default handler.
 */
using UnityEngine;

public class URL : MonoBehaviour
{

    public void OpenURL(string URL)
    {
        Application.OpenURL(URL);
    }


}
