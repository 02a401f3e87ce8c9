using UnityEngine;

/// <summary>
/// A trigger collider marks one ambience zone, and while the player is inside, a change in time of
/// day sends the matching weights to the mixer again.
/// </summary>
public class EGAudioZone : MonoBehaviour {
    public string ZoneName;
    public bool debugAudioZone = false;
    
    private EnvironmentGator accessEG;
    private AmbienceAudioGator accessAAG;
    private EnvironmentGator.TimeOfDay localTod;

    public float[] DaySnapShotsWeights;
    public float[] NiteSnapShotsWeights;
    
    public int ZoneID = 1;
    public float SnapShotTransitionTime = 2.5f;
    public float SetUpTime = 1.2f;
    private float SetUpTimer = 0;
    private bool Initialized = false;
    public bool ZoneIsAlive = false;
    
    private void Awake(){
    }
    
    private void Start(){
        //we checking if this GO is a child to the EGGator, we most be.
        if (transform.IsChildOf(GameObject.FindGameObjectWithTag("EnvGat").transform) == true) {
            // This reads the tagged object itself, so the zone may also sit deeper below it.
            accessEG = GameObject.FindGameObjectWithTag("EnvGat").GetComponent<EnvironmentGator>();
        } else {
            Debug.LogWarning("EGAudioZone " + ZoneID.ToString() + " can not reference to the EnvironmentGator.cs");
        }
        
        //AAGator reference:
        if (accessEG != null) {
            accessAAG = accessEG.transform.gameObject.GetComponent<AmbienceAudioGator>();
        } else {
            Debug.LogWarning("EGAudioZone " + ZoneID.ToString() + " can not reference to the AmbienceAudioGator.cs");
        }
    }
    private void Update(){
        // The first SetUpTime seconds are waited out, so Initialize runs only once this delay has
        // passed.
        if (SetUpTimer < SetUpTime) {
            SetUpTimer += Time.deltaTime;
        } else if (Initialized == false) {
            Initialize();
        } else if (ZoneIsAlive == true) {
            CheckTimeOfDay();
        }
    }
    
    //Applying snapShot mix into AmbienceAMixer when player is inside of the zone.
    private void OnTriggerEnter(Collider other){
        if (other.tag == "Player" || other.tag == "MainCamera") {
            SetAmbMixerSnapshots();
            ZoneIsAlive = true;
            if (debugAudioZone) {
                Debug.Log("Player is in ZONE: " + ZoneID + "/" + ZoneName);
            }
        }
    }

    //Marking the zone as not alive when player is leaving the zone.
    private void OnTriggerExit(Collider other){
        if (other.tag == "Player" || other.tag == "MainCamera") {
            ZoneIsAlive = false;
            if (debugAudioZone) {
                Debug.Log("Player is Leaving Zone " + ZoneID.ToString() + "/" + ZoneName);
            }
        }
    }
    
    //Setting up transform.parent + getting access to the clock handling (updates) in Gator:
    private void Initialize(){
        // The reparenting happens after Start has already taken the parent's component, so the
        // container can only be used once the references exist.
        if (GameObject.Find("EGAZContainer")) {
            transform.parent = GameObject.Find("EGAZContainer").transform;
        }
        // The current time of day is recorded so CheckTimeOfDay reacts only to later changes.
        localTod = accessEG._tod;
        Initialized = true;
    }
    
    //Getting the notification to the changed TOD (that happens in Gator, in EG:
    private void CheckTimeOfDay(){
        // The weights are sent once per change, not every frame, and only while the zone is alive.
        if (accessEG._tod !=  localTod) {
            SetAmbMixerSnapshots(); //the change of TOD detected, so we feed new snapShots into transitioning.
            localTod = accessEG._tod;//and we updating localTod so we ready for the next upgrade of the TOD
        }
    }
    
    private void SetAmbMixerSnapshots(){
        // Both Evening and Night use the night weights, and every other time of day uses the day
        // weights.
        if (accessEG._tod == EnvironmentGator.TimeOfDay.Night || accessEG._tod == EnvironmentGator.TimeOfDay.Evening) {
            accessAAG.SetAmbMixerSnapshot(NiteSnapShotsWeights, SnapShotTransitionTime);
        } else {
            accessAAG.SetAmbMixerSnapshot(DaySnapShotsWeights, SnapShotTransitionTime);
        }
    }
}
