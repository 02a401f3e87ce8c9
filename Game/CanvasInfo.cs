/*
 * Swaps the view between a panorama and an info panel. Showing a panel waits canvasEnableTime,
 * then hides the panoramas and options, disables the camera's Obrot and turns on Blur. Exiting
 * reverses each of those steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;





public class CanvasInfo : MonoBehaviour
{
    [SerializeField ]private GameObject Camera;
    private GameObject Panorams;
    private GameObject Options;
    public float canvasEnableTime; 

    void Start()
    {
        // Find runs once, at start, and does not find inactive objects, so both must be active
        // then or these fields stay null.
        Panorams = GameObject.Find("Panorams");
        Options = GameObject.Find("Options");
    }
    
    public IEnumerator EnableCanvasInfoCorutine(GameObject obj)
    {
        yield return new WaitForSeconds(canvasEnableTime);

        obj.SetActive(true);
        Panorams.SetActive(false);
        Camera.GetComponent<Obrot>().enabled = false;
        Camera.GetComponent<Blur>().enabled = true;
        Options.SetActive(false);
    }


    public void EnableCanvasInfo(GameObject canvasInfo)
    {
            StartCoroutine(EnableCanvasInfoCorutine(canvasInfo));
    }

    public void ExitCanvasInfo(GameObject canvasInfo)
    {
      
        
            canvasInfo.SetActive(false);
        Panorams.SetActive(true);

        Options.SetActive(true);
        Camera.GetComponent<Blur>().enabled = false;
        Camera.GetComponent<Obrot>().enabled = true;
    }

}
