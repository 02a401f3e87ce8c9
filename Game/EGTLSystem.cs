/*
 * Runs one thunder-and-lightning cell around its parent transform. Every six seconds, if no
 * thunder sound is playing, a random roll decides whether to strike and picks a clip by distance.
 * While striking, the light flickers at the current position until a lifetime runs out. The sound
 * then plays after a delay, and a new position is chosen.
 */
using System;
using UnityEngine;

public class EGTLSystem : MonoBehaviour {

	public float ThunderBaseAltitude = 200f;
	public float LightningMaxIntensity = 1f;
	public Color ThunderLightColor = Color.white;
	public Light ThunderLight;
	
	private Transform myTransform;
	public GameObject TheLightning;
	/// <summary>
	/// Starts true, so a strike runs on the first frames before any probability roll.
	/// </summary>
	public bool GenerateThunder = true;
	
	private Vector3 nextPosition;
	private float distanceFromParent;
	private float ThunderLightningLifeTime;
	public float ThunderLightningMaxLifeTime;
	public float ThunderRandomCounter = 0f;
	
	public AudioClip thunderNear_1;
	public AudioClip thunderMid_1;
	public AudioClip thunderFar_1;
	private bool _distantThundersOnly;
	public bool DistantThundersOnly 
	{
	  get {
	    return _distantThundersOnly;
	  }
	  set {
	    _distantThundersOnly = value;
	  }
	}
	private float soundDelayAmount;
	private AudioSource myAudioSource;
	public int Probability;
	
	public bool TLDebugGUI = false;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		ThunderLight = this.GetComponent<Light>();
		myTransform.position = new Vector3(myTransform.position.x,
			myTransform.position.y + ThunderBaseAltitude,myTransform.position.z);
	    nextPosition = GenerateNextThunderPosition();
		ThunderLight.color = ThunderLightColor;
		myAudioSource = this.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	    ThunderRandomCounter += 1f*Time.deltaTime;
	    // The counter grows in seconds; a roll happens only once it passes 6 and the previous clip
	    // has finished.
	    if(ThunderRandomCounter > 6f && !myAudioSource.isPlaying) 
		{
		  
		  if(Probability > 10)
		    Probability = 10;
		  if(Probability <0)
		    Probability = 0;
		  
		  RandomizeThunderGeneration();	    
		  ThunderRandomCounter = 0;
		}
		if(GenerateThunder) {
		  myTransform.position = nextPosition;
		  if(TheLightning != null && !TheLightning.gameObject.activeInHierarchy)
			TheLightning.gameObject.SetActive(true);
		  if(TheLightning != null)
		TheLightning.transform.LookAt(myTransform.parent.transform, Vector3.up);
		  float ThunderIntensity = UnityEngine.Random.Range(0.1f,LightningMaxIntensity);
		  ThunderStart(ThunderIntensity);
		  // Lifetime grows at half the frame time, so with ThunderLightningMaxLifeTime 0.5 a
		  // strike lasts about one second.
		  ThunderLightningLifeTime += 0.5f * Time.deltaTime;
		  EGEventsManager.Instance.TrigTLActive();
		} else {
		  // Runs on the frame after a strike ends. It hides the lightning, then precomputes the
		  // next position and its distance, which the next roll uses to choose the clip.
		  if(TheLightning != null && TheLightning.gameObject.activeInHierarchy) {
		    TheLightning.gameObject.SetActive(false);
		    nextPosition = GenerateNextThunderPosition();
		    distanceFromParent = CalculateDistanceFromParent();
		  }
		}
	}
	
	public void ThunderStart(float intensity) {
	  ThunderLight.intensity = intensity;
	  if(ThunderLightningLifeTime > ThunderLightningMaxLifeTime) {
		ThunderLight.intensity = 0f;
		GenerateThunder = false;
		ThunderLightningLifeTime = 0f;
        // The delay grows with distance (0.2, 0.8 or 1 second), as set in
        // RandomizeThunderGeneration.
        myAudioSource.PlayDelayed(soundDelayAmount);
	  }
	}
	
	private void RandomizeThunderGeneration() {
	  // Random.Range with int bounds excludes the max, so the roll is 0..10. Probability 0 still
	  // strikes once in 11 rolls on average, and 10 always strikes.
	  int NeverIRand = UnityEngine.Random.Range(0,11);
	  if(NeverIRand <= Probability)
	  {
	    GenerateThunder = true;
		if(!_distantThundersOnly) {
		  // Bands are below 550 near, 550 up to 750 mid, and 750 and above far. For example, 600
		  // gives the mid clip, volume 0.6 and a 0.8 second delay.
		  if(distanceFromParent < 550f ) {
		    myAudioSource.clip = thunderNear_1;
		    myAudioSource.pitch = 1f;
		    myAudioSource.volume = 0.9f;
		    soundDelayAmount = 0.2f;
		  } else if (distanceFromParent >= 550f && distanceFromParent < 750f) {
		    myAudioSource.clip = thunderMid_1;
		    myAudioSource.pitch = UnityEngine.Random.Range(0.85f, 1.1f);
		    myAudioSource.volume = 0.6f;
		    soundDelayAmount = 0.8f;
		  } else if (distanceFromParent >= 750f) {
		    myAudioSource.clip = thunderFar_1;
		    myAudioSource.pitch = UnityEngine.Random.Range(0.85f, 1.1f);
		    myAudioSource.volume = 0.45f;
		    soundDelayAmount = 1f;
		  }
		} else {
		    myAudioSource.clip = thunderFar_1;
		    myAudioSource.pitch = UnityEngine.Random.Range(0.85f, 1.1f);
		    myAudioSource.volume = 0.45f;
		    soundDelayAmount = 1f;
		}

	  } else 
	    GenerateThunder = false;
	}

	/// <summary>
	/// Offsets one axis of the parent position by up to 900 either way. In distant-only mode the
	/// offset is 750 to 900 on the positive side, so with both axes offset the horizontal distance
	/// is at least about 1061.
	/// </summary>
	private float RandomLightningPosition(float actualValue) {
	  if(!_distantThundersOnly)
		return actualValue = actualValue + UnityEngine.Random.Range(-900f, 900f);
	  else return actualValue = actualValue + UnityEngine.Random.Range(750f, 900f);
	}
	
	private Vector3 GenerateNextThunderPosition() {
	  return new Vector3(RandomLightningPosition(myTransform.parent.position.x),
	  myTransform.position.y,RandomLightningPosition(myTransform.parent.position.z));
	}
	
	private float CalculateDistanceFromParent() {
	  return Vector3.Distance(nextPosition, myTransform.parent.position);
	}
	
	/// <summary>
	/// Disables the whole object only when no strike is running and no sound is playing.
	/// </summary>
	public void AutoDeactivate() {
	  if(!GenerateThunder && !GetComponent<AudioSource>().isPlaying)
	    this.gameObject.SetActive(false);
	}
	
	void OnGUI () {
	  if(TLDebugGUI) {
		if(GetComponent<AudioSource>().clip != null) {	
		 GUI.Label(new Rect(0, Screen.height/2, 500, 25), "AudioClipName: "+GetComponent<AudioSource>().clip.name);
		 GUI.Label(new Rect(0, Screen.height/2 + 25, 500, 25), "Distance From Parent: "+distanceFromParent.ToString());
		 GUI.Label(new Rect(0, Screen.height/2 + 50, 500, 25), "DistantThundersOnly == "+_distantThundersOnly);
		 GUI.Label(new Rect(0, Screen.height/2 + 75, 500, 25), "Generate TH: "+GenerateThunder);
		}
	  }
	}
}
