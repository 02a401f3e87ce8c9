/*
 * Applies panorama changes after a 0.2 second delay: the sphere's material becomes the chosen
 * entry of panoramMaterials, and parents are activated or deactivated likewise.
 */
using UnityEngine;
using System.Collections;

public class PanoramsManager : MonoBehaviour
{
    public GameObject sphere;
    public Material[] panoramMaterials;
    [SerializeField] private GameObject Camera;
  
    IEnumerator ChangerPanoramNumerator(int i)
    {
        yield return new WaitForSeconds(0.2f);
        // i must lie within panoramMaterials, or this throws when the delay ends.
        sphere.GetComponent<Renderer>().material = panoramMaterials[i];
    }
    IEnumerator SetParentActiveNumerator(GameObject Parent,bool setActive)
    {
        yield return new WaitForSeconds(0.2f);
        Parent.SetActive(setActive);
    }
    public void ChangePanoram(int i)
    {
        StartCoroutine(ChangerPanoramNumerator(i));
    }
    public void DisableParent(GameObject Parent)
    {
        StartCoroutine(SetParentActiveNumerator(Parent, false));
    }
    public void EnableParent(GameObject Parent)
    {
        StartCoroutine(SetParentActiveNumerator(Parent, true));
    }
 }
