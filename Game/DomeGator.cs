/*
 * Places a dome of cloud slices, the child DomeSlice objects, above the object tagged "EnvGat",
 * sets its SphereCollider radius, and collects each child's DomeSlice in Start. Every frame it
 * matches child activation to SurroundingCloudsActive. Switching on enables a number of leading
 * children set by the quality mode, shifts them by ring offsets and sets their darkness. Switching
 * off disables the active ones and shifts them back. During the first run, after 0.25 s, it also
 * makes slices show unless the parent AtmosGator reports clear weather, and eases the x/z scale
 * toward GDomeScale. Other public methods reset, toggle or randomly rotate every child.
 */
using UnityEngine;

public class DomeGator : MonoBehaviour {

	public enum GDomeQualityModes{

		Low,
		Medium,
		High
	}

	// For Intitialize instances and Properties:
	private Transform myTransform;
	/// <summary>
	/// Target x and z scale that Scale eases toward during the first run.
	/// </summary>
	public float GDomeScale;
	private float gDomeScaleTo;
	public float BaseAltitude = 50f;
    
    
    public float SphereColliderRadius = 600f;


    public bool SurroundingCloudsActive = true;
	private bool isFirstRun = true;
    public GDomeQualityModes GdomeQualityMode = GDomeQualityModes.High;
    // dome slices stuff:
    public Gradient SlicesColorGradient;
    /// <summary>
    /// One entry per child, in child order, filled in Start. Any method that indexes it needs Start
    /// to have run first.
    /// </summary>
    DomeSlice[] slicesScripts;
    /// <summary>
    /// Guard so activation and deactivation each run once per change of SurroundingCloudsActive
    /// instead of every frame.
    /// </summary>
    bool slicesScriptsAreActive;
	float firstRunTimer;
	public float R1YOffset;
	public float R2YOffset;
	public float R3YOffset;
	public bool UseGradient;
	private Transform egTransform;

    public bool slicesActiveInEditor;

	// first run
	void Awake () {
		myTransform = transform;
        // Awake needs an object tagged "EnvGat" to exist.
        egTransform = GameObject.FindGameObjectWithTag("EnvGat").transform;
        firstRunTimer = 0f;


    }

	void Start () {
	  
		// PLACE THIS GATOR
		myTransform.position = new Vector3(egTransform.position.x, BaseAltitude, egTransform.position.z);
		// Requires a SphereCollider on this object.
		GetComponent<SphereCollider>().radius = SphereColliderRadius;
		// find child DomeSlices
		slicesScripts = new DomeSlice[transform.childCount];
		for(int a = 0 ; a < transform.childCount ; a ++){

			// A child without a DomeSlice component leaves a null entry here.
			slicesScripts[a] = myTransform.GetChild(a).transform.gameObject.GetComponent<DomeSlice>();
		}


        
    }
	
	void Update () {

		if(isFirstRun ){
            
            SetSurroundingClouds(SurroundingCloudsActive); // need to uptade first run!!!
			firstRunTimer += Time.deltaTime;
            // Nothing else happens until 0.25 s have built up. After that, SlicesState and Scale
            // run every frame until Scale clears isFirstRun.
            if (firstRunTimer > 0.25f)
            {
                SlicesState();
                Scale();
            }

		}
        

        SetSurroundingClouds(SurroundingCloudsActive);
		
	}

    void SetSurroundingClouds(bool srnCldsActive)
    {
        if (srnCldsActive == true)
        {

            // Activation runs once per off-to-on switch and subtracts the R1/R2/R3 offsets from
            // the current position; switching off adds them back.
            if (!slicesScriptsAreActive)
            {
				int _childs = 0;
				// With integer division, 16 children give 16 for High, 8 for Medium and 4 for Low;
				// 6 children give 3 and 1. Only the first _childs children in child order are
				// enabled.
				switch(GdomeQualityMode){

				case GDomeQualityModes.High:
					_childs = transform.childCount;
					break;
				case GDomeQualityModes.Medium:
					_childs = transform.childCount / 2;
					break;
				case GDomeQualityModes.Low:
					_childs = transform.childCount / 4;
					break;


				}
				for (int a = 0; a < _childs; a++) 
				{

					DomeSlice dSlice = slicesScripts[a];
					dSlice.gameObject.SetActive(true);
					dSlice.UseGradient = true;
                    // R1 is checked before R2 and R3. A name with none of these tags is enabled
                    // but not moved.
                    if (dSlice.name.Contains("R1"))
                    {

                        dSlice.transform.position -= new Vector3(0, R1YOffset, 0);
                    }

                    else if (dSlice.name.Contains("R2"))
                    {

                        dSlice.transform.position -= new Vector3(0, R2YOffset, 0);
                    }

                    else if (dSlice.name.Contains("R3"))
                    {

                        dSlice.transform.position -= new Vector3(0, R3YOffset, 0);
                    }

                    // Sets "_Darkness" at once, so a newly enabled slice does not start from its
                    // old darkness.
                    dSlice.SetDarknessAtStart(); 
				}
                slicesScriptsAreActive = true;

            }
        }
        else
        {
            if (slicesScriptsAreActive)
            {

                // Only slices still active are moved back, so a slice that was never enabled is
                // not shifted. Names without a ring tag are shifted by 0.
                for (int a = 0; a < transform.childCount; a++)
                {
                    if (slicesScripts[a].gameObject.activeInHierarchy)
                    {

                        slicesScripts[a].gameObject.SetActive(false);
                        string sliceName = slicesScripts[a].name;
                        slicesScripts[a].transform.position += new Vector3(0, sliceName.Contains("R1") ? R1YOffset : sliceName.Contains("R2") ? R2YOffset : sliceName.Contains("R3") ? R3YOffset : 0f, 0);
                    }
                }

                slicesScriptsAreActive = false;
            }


        }
    }

    /// <summary>
    /// Sets or clears isForcedToShow on the slices that are active in the hierarchy; inactive ones
    /// keep their flag.
    /// </summary>
    void ForceSliceToShowUp(bool showUp)
    {

        if (showUp)
        {
            for (int a = 0; a < transform.childCount; a++)
            {
                if (slicesScripts[a].gameObject.activeInHierarchy)
                {
                    slicesScripts[a].isForcedToShow = true;
                }
            }
        }
        else
        {
            for (int a = 0; a < transform.childCount; a++)
            {
                if (slicesScripts[a].gameObject.activeInHierarchy)
                {
                    slicesScripts[a].isForcedToShow = false;
                }
            }
        }
        

    }

    /// <summary>
    /// Re-runs each active slice's FirstRunSetUp, which recalculates its gradient position and its
    /// fade direction from the current environment state.
    /// </summary>
    public void PrepareSlicesForHookUp()
    {

        for (int a = 0; a < transform.childCount; a++)
        {
            if (slicesScripts[a].gameObject.activeInHierarchy)
            {
                slicesScripts[a].FirstRunSetUp();
            }
        }
    }

	void Scale(){
		
		if (!Mathf.Approximately(myTransform.localScale.x, GDomeScale)) {
			
			// Each frame closes 4 * deltaTime of the gap; at 60 fps that is about 6.7%. The y
			// scale stays fixed at 1.1. The first run ends once x is about GDomeScale.
			gDomeScaleTo = Mathf.Lerp(myTransform.localScale.x, GDomeScale, 4 * Time.deltaTime);
			// The x/z scale follows the lerp; y is set to 1.1 on every step.
			myTransform.localScale = new Vector3(gDomeScaleTo, 1.1f, gDomeScaleTo);
			

		} else {
            
            firstRunTimer = 0f;
            isFirstRun = false;

        }
        
		
	}

    void SlicesState()
    {

        // The parent must carry an AtmosGator. Any weather other than clear forces active
        // slices to show.
        if (myTransform.parent.GetComponent<AtmosGator>().WeatherNow != AtmosGator.WeatherStatuses.clear)
        {
            ForceSliceToShowUp(true);
   
        }
        else
        {
            ForceSliceToShowUp(false);
                    
        }
    }

    public void ResetSlicesPositions()
    {

        for (int a = 0; a < transform.childCount; a++)
        {
            // Sets world positions, not local ones, so every child ends up at the world origin.
            transform.GetChild(a).transform.position = Vector3.zero;
        }

    }

	public void ActivateSlices(bool onOff){

		for (int a = 0; a < transform.childCount; a++)
		{
			transform.GetChild(a).transform.gameObject.SetActive(onOff);
		}

	}
	public void RandomSlicesRotations(){
		
		for (int a = 0; a < transform.childCount; a++)
		{
			// Rotate defaults to local space. Each call adds a new random turn of -45 to 45
			// degrees on top of the current rotation.
			transform.GetChild(a).transform.Rotate(Vector3.forward, Random.Range(-45f,45f));
		}

	}
}
