using UnityEngine;
/// <summary>
/// EGAudioZonesGator creates one container for the EGAudioZone.cs objects.
/// </summary>

public class EGAudioZonesGator : MonoBehaviour {
    private static EGAudioZonesGator instance;
    
    public void Initialize(Transform parentTo){
        // This uses the static instance, not this component, so it acts on whichever container
        // Instance made.
        instance.transform.parent = parentTo;
    }
    
    //make sure we destroy the instance when the application quits to prevent bugs
    public void OnApplicationQuit()
    {
        DestroyInstance();
    }
    
    //Just a function to use when destroying the instance
    public void DestroyInstance()
    {
        // Clearing the reference lets the next Instance call build a new container.
        instance = null;
    }

    //the accessor will call the generation of a container if not exist.
    public static EGAudioZonesGator Instance{
        get
        {
            if(instance == null) {
                instance = new GameObject("EGAZGator").AddComponent<EGAudioZonesGator>();
                // The object is renamed so EGAudioZone can find it by the name "EGAZContainer".
                instance.name = "EGAZContainer";
            }
            return instance;
        }
    }
}
