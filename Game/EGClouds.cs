/*
 * Drives one cloud object in a sky setup: it finds the shared EnvironmentGator and AtmosGator
 * components, takes colors from the parent's ACF component, and then recolors, fades, darkens and
 * moves the cloud according to CloudType. Base clouds are particle clouds that drift along a world
 * axis, can zig-zag, climb or sink, and are flagged for reset or destroyed when too far from
 * targetRef. Volumetric clouds recolor each particle by height in LateUpdate, and PerlinDomeCloud
 * clouds only drive shader properties such as tint, brightness, spec power, scale and speed. Awake
 * and Start gather references and prepare the material, the first Update runs FirstRunSetUp, and
 * later frames advance cloudRampModifier, the 0–1 gradient position that color and alpha code
 * reads. PrepareForHookUp and PerformHookUp resync that position to the day cycle, and a thunder
 * event subscribed in OnEnable briefly raises brightness.
 */
using UnityEngine;

public class EGClouds : MonoBehaviour {

    /// <summary>
    /// Heading for Base clouds; BaseCloudsUpdate maps only N, E, S and W to world axes, so a
    /// diagonal value keeps whatever direction vector was last set, which is zero on a fresh cloud.
    /// </summary>
    public enum Directions {
		N,
		NE,
		E,
		SE,
		S,
		SW,
		W,
		NW
	}
	
	/// <summary>
	/// With Player, InitBaseCloud uses the MainCamera transform as targetRef when none is assigned;
	/// with EnvGat, targetRef must be assigned elsewhere.
	/// </summary>
	public enum TargetsToRef {
		Player, 
		EnvGat
	}
	
	public TargetsToRef _targetToRef = TargetsToRef.EnvGat;
	
	public Transform targetRef;
	
	public enum CloudTypes {
		Base, 
		Volumetric, 
		PerlinDomeCloud
	}

    public enum ColorModes {
        Gradient,
        FixColor,
        CubeMapColor
    }
	
	/// <summary>
	/// Chooses which AtmosGator alpha set Alpha() applies; FreeCloud matches none of its branches,
	/// so Alpha leaves such a cloud's alpha alone.
	/// </summary>
	public enum InGameCloudsFunctions {
		FreeCloud,
		OCStart,
		OverCast,
		OverCastL1,
		OverCastL2,
        SpecPoweredL3
	}

	Projector projector;
    /// <summary>
    /// World position of the parent's child named "OCStart", read in Awake; its x becomes the
    /// respawn x for Base clouds.
    /// </summary>
    public Vector3 OCStartCloudPosRef;

	private Transform myTransform;
	/// <summary>
	/// Resolved by CheckReferences in Awake, Start and FirstRunSetUp.
	/// </summary>
	private EnvironmentGator accessEnvGat;
    private AtmosGator accessAtmosGat;
		
	public bool HasMovement = true;
	/// <summary>
	/// Picks which way the zig-zag turns first. Random.Range(1, 10) on ints gives 1 to 9, so values
	/// 6 to 9 make it true, a 4-in-9 chance.
	/// </summary>
	private bool firstTurnRight = true;
	public float MovementSpeed = 10f;
	public float ReachLowAltAtThisSpeed = 3.0f;
	public float ReachHiAltAtThisSpeed = 6.2f;
	/// <summary>
	/// Percent of maxViewDistance at which a looping Base cloud is flagged for reset, e.g. a far
	/// plane of 1000 and 75 give 750.
	/// </summary>
	public float MaxDistFromTgtToResetPercentage = 75;
	public bool IsResettingPosition;
	public bool RandomizeCloudTileAtStart;
	public bool isSingleTexture;
	public bool isAnimatingUV;
	public float RotationSpeed = 0.01f;
	public bool SwitchTextTileOnRespawn;
	public bool HasZigZagMovs;

	public EGClouds.CloudTypes CloudType;
    public EGClouds.InGameCloudsFunctions CloudPurpose;

    public float LayerScaleOffset;

	public bool IsLoopingOver;
	public bool IsInsideTheGdome;
	public bool hasMovementRestrictions;
	/// <summary>
	/// Divisor in LateUpdate that spreads particle heights over the color blend.
	/// </summary>
	int CloudHeight = 400;

	public float currentDensityOffset = 0.2f;

	private float HowFarFromTargetBeforeReset;
	public float distanceFromRef;
	private float maxViewDistance;
	/// <summary>
	/// x comes from OCStart; y and z are the cloud's own position when InitBaseCloud ran.
	/// </summary>
	public Vector3 reSpawnPoint;

	/// <summary>
	/// Set by RandomizeAltitude; Base clouds inside the GDome climb toward it.
	/// </summary>
	private float targetAltitude;
	/// <summary>
	/// Start height of a Base cloud; sinking outside the GDome stops once y is at or below it.
	/// </summary>
	private float lowestAltitude;

	private Color volCloudHiLightColor = Color.white;
	private Color CloudsBaseColor = Color.gray;

	public Directions _activeDirection;
	private Vector3 direction;
	/// <summary>
	/// Length of each zig-zag phase in timer units; the timers advance at half real time, so 12
	/// means a 24-second phase.
	/// </summary>
	private float rotationTime;
	
	private float positiveRotationTimer;
	private float keepDirectionTimer;
	private float negativeRotationTimer;
	
	private float darknessTargetValue = 0.4f;
	/// <summary>
	/// Multiplied by Time.deltaTime and passed as SmoothDamp's smooth time, e.g. 2500 × 0.02 = 50,
	/// a slow approach.
	/// </summary>
	public float AlphaSpeed = 2500f;
	public float MaxDarkness = 0.5f;
	public float DarknessSpeed = 0.4f;
	
	private Color originalColor = Color.white;
	
	public float targetDensityOffset;
	
	private float particleHeight;
	private float CloudAlt;
	
	public ParticleRenderer pRenderer;
	public Material MatCurrent;
	public float xTextureOffset;
	public float yTextureOffset;
	public Vector2 EGCP_Tiling;

	/// <summary>
	/// Last value given to SetAlphaTo; FirstRunSetUp uses it as the alpha of a fixed base color, 0
	/// if SetAlphaTo was never called.
	/// </summary>
	private float startAlpha;
	/// <summary>
	/// SmoothDamp velocity state shared by every fade in AdjustAlpha, so a reset fade starts with
	/// the velocity of the previous fade.
	/// </summary>
	private float CloudAlphaRefVelocity;
	
	/// <summary>
	/// One-shot request handled in Update; SetAlphaTo clears both flags, so when both are set the
	/// fade to one wins.
	/// </summary>
	public bool AdjustAlphaToOne;
	public bool AdjustAlphaToZero;

    public bool FixDayAlpha;
	public float DayAlpha;
    public bool FixNightAlpha;
    public float NightAlpha;
    public bool UseAlphaCurve;
    public AnimationCurve AlphaCurve;
    public bool ForceThisCloudDarkness;
    private float darknessRefSpeed;

	public bool ProjectShadows;
	
	public bool UseGradient = true;
	public Gradient cloudGradient;
	/// <summary>
	/// Gradient progress per second, 1 / DayCycleInSeconds; it stays 0 until a hook-up call sets
	/// it, so the gradient does not move before that.
	/// </summary>
	private float cloudRampSteps;
	/// <summary>
	/// Position on cloudGradient and AlphaCurve, kept near 0–1 by subtracting 1 once whenever it
	/// passes 1.
	/// </summary>
	private float cloudRampModifier;
    public ColorModes ColorMode;
	public bool UseFixColor;
    public bool UseCubeMapColor;
    
	public bool IsSpecPower;

	public float MaxSpecPow = 20f;
	public bool OverrideBrightness;
	public float BrightnessMultiplier = 2f;
    public bool BrightnessIsDynamic = true;
    public float FixBrightness = 12f;
	public Vector4 BrightnessValues;

	public bool MultiplyBrightness;

	public float PerlinSpeed;
	public float PerlinScale = 0.19f;

	public bool FixSpeed;

    public bool AutoNormalMap = true;
    public float NormalMapMax = 1.0f;
    public bool HasTL;
    public float TLDuration = 0.5f;
    public float TLStrength = 2.0f;
    /// <summary>
    /// While true, Update runs ThunderLighting instead of Brightness.
    /// </summary>
    private bool TLActive;
    private float tlTimer;
    /// <summary>
    /// Brightness before the last write; ThunderLighting flashes from it and restores it.
    /// </summary>
    private float lastBrightness;

	bool isFirstRun = true;

	/// <summary>
	/// Set by InitBooleans from the shader properties the material has, so later code only writes
	/// properties that exist.
	/// </summary>
	bool hasDarkness;
	public bool hasNormalMap;
	bool hasSpecColor;
	bool hasBrightness;
	bool hasBlendTexture;

    public bool FreezeCloudGradients;

    public bool AutoScale = true;

    private void Awake() {
        
        // Needs an object tagged EnvGat carrying EnvironmentGator, with AtmosGator on that same
        // object.
        CheckReferences ();

        
		// Perlin clouds work on the Renderer material, so only the other types need a
		// ParticleRenderer.
		if (CloudType != CloudTypes.PerlinDomeCloud && pRenderer == null){
			pRenderer = transform.GetComponent<ParticleRenderer>();
		}

		// Requires a parent with a child named "OCStart".
		OCStartCloudPosRef = transform.parent.transform.FindChild ("OCStart").transform.position;

        firstTurnRight = (Random.Range(1, 10) > 5);

		// Integer overload, so rotationTime is a whole number from 12 to 23.
		rotationTime = Random.Range (12, 24);
		
	}

    /// <summary>
    /// Subscribes only when HasTL is set; OnDisable removes it under the same test, so HasTL must
    /// not change while the component is enabled.
    /// </summary>
    void OnEnable()
    {
        if (HasTL)
        {
            EGEventsManager.OnTLActive += new EGEventsManager.TLActive(ActivateTL);
        }
    }
	// Use this for initialization
	private void Start () {

		CheckReferences ();

		myTransform = transform;

		// Requires an ACF component on the parent.
		cloudGradient = transform.parent.GetComponent<ACF> ().CloudsColorGradient;

		CloudsBaseColor = transform.parent.GetComponent<ACF> ().CloudsBaseColor;

		// Must run before InitPerlin, since PerlinCloudsTiling reads hasNormalMap and
		// hasBlendTexture.
		InitBooleans();

		if (CloudType == CloudTypes.Base) {
			InitBaseCloud ();
		}else if (CloudType == CloudTypes.PerlinDomeCloud) {
			InitPerlin ();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Runs once on the first frame; FirstRunSetUp clears isFirstRun itself.
		if (isFirstRun) {
				FirstRunSetUp ();
		}
		
		// Advance along the gradient, e.g. a 600-second day and a 0.02-second frame add 0.0000333;
		// one subtraction keeps it in range as long as one step stays under 1.
		cloudRampModifier += (cloudRampSteps * Time.deltaTime);
		if (cloudRampModifier > 1f) {
			cloudRampModifier--;
		}

		if (CloudType == CloudTypes.Base) {
				BaseCloudsUpdate();
		}else if (CloudType == CloudTypes.PerlinDomeCloud) {
            // During a thunder flash the flash alone sets _Brightness, so lastBrightness stays
            // fixed as its base.
            if (!TLActive)
            {
                Brightness();
            }
            else
            {
                ThunderLighting();
            }
		    PerlinNoiseScale();
            if (IsSpecPower)
            {
            	SpecPowered(false);
            }
		}

        if(!FreezeCloudGradients)
	    ColorFollowGradient();
  
        // Uses the material.color path, so it needs pRenderer.
        if(AdjustAlphaToOne){
			SetAlphaTo(1.0f,false);
		}
        if(AdjustAlphaToZero){
			SetAlphaTo(0.0f,false);
		}

    }
	
	/// <summary>
	/// Runs after the emitter has moved the particles this frame, so colors match current heights.
	/// </summary>
	void LateUpdate(){
		if (CloudType == CloudTypes.Volumetric) {
			CloudAlt = transform.position.y - 30.0f;
			var particles = transform.GetComponent<ParticleEmitter>().particles;
			
			for (int i=0; i < particles.Length; i++) {
				// Relative height above a floor 30 units under the cloud, minus the density
				// offset. Example: cloud y 500, particle y 670, offset 0.2 gives (670 − 470) / 400
				// − 0.2 = 0.3; Color.Lerp clamps this to 0–1.
				particleHeight = (particles[i].position.y - CloudAlt) / CloudHeight - currentDensityOffset;
				particles[i].color = Color.Lerp(CloudsBaseColor, volCloudHiLightColor,particleHeight);
			}
			
			// Writing the array back to the emitter is what applies the new colors.
			transform.GetComponent<ParticleEmitter>().particles = particles;
		}
	}
	
	/// <summary>
	/// Checks each shader property once so per-frame code can test a flag instead of the material.
	/// </summary>
	void InitBooleans(){
		//NormalMap
		if (GetComponent<Renderer>().material.HasProperty("_BumpMap")){
			hasNormalMap = true;
		}else{
			hasNormalMap = false;
		}
		//Darkness
		if (GetComponent<Renderer>().material.HasProperty("_Darkness")){
			hasDarkness = true;
		}else{
			hasDarkness = false;
		}
		//Specular
		if (GetComponent<Renderer>().material.HasProperty("_SpecColor")){
			hasSpecColor = true;
		}else{
			hasSpecColor = false;
		}
		//Brightness
		if (GetComponent<Renderer>().material.HasProperty("_Brightness")){
			hasBrightness = true;
		}else{
			hasBrightness = false;
		}
		
		if (GetComponent<Renderer>().material.HasProperty("_BlendTextures")){
			hasBlendTexture = true;
		}else{
			hasBlendTexture = false;
		}
	}
	
	void InitBaseCloud(){
		
		if (pRenderer != null){
			
			if (MatCurrent == null){
				MatCurrent = pRenderer.material;
			}
			
			// Base clouds start fully transparent with a white tint, so they only appear once
			// alpha is raised.
			pRenderer.materials[0].color = new Color(originalColor.r,originalColor.g,originalColor.b,0.0f);
			            
        } else { 
        	Debug.LogWarning("Particle Renderer not found!"); 
        }
#region "TargetRef"
		if (_targetToRef == TargetsToRef.Player){
			if (GameObject.FindGameObjectWithTag("MainCamera")){
				// The camera far plane bounds the view; the reset and destroy distances derive
				// from it.
				maxViewDistance = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().far;
				if (targetRef == null){
					targetRef = GameObject.FindGameObjectWithTag("MainCamera").transform;
				}
			}else{
				Debug.LogWarning("Object tagged \"MainCamera\" not found!");
			}
		}else if (_targetToRef == TargetsToRef.EnvGat){
			if (GameObject.FindGameObjectWithTag("MainCamera")){
				maxViewDistance = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().far;
			}else{
				// Fallback range when no MainCamera exists; under Player a missing camera leaves
				// maxViewDistance at 0.
				maxViewDistance = 10000f;
			}
		}
#endregion
		// Respawn keeps the cloud's height and depth and moves only its x back to the OCStart
		// column.
		reSpawnPoint = new Vector3(OCStartCloudPosRef.x,transform.position.y,transform.position.z);
		lowestAltitude = transform.position.y;
		// Reset distance in world units, fixed from the far plane at this point.
		HowFarFromTargetBeforeReset = HowFarFromTargetInPercentage(maxViewDistance,MaxDistFromTgtToResetPercentage);
	}

	void InitPerlin(){
		if (MatCurrent == null){
			MatCurrent = GetComponent<Renderer>().material;
		}

		PerlinCloudsTiling ();

		// Shrinks the dome only when all three axes are at least LayerScaleOffset, so no axis goes
		// negative; e.g. scale 100 with offset 2 becomes 98 on each axis.
		if(myTransform.localScale.x >= LayerScaleOffset){
			if(myTransform.localScale.y >= LayerScaleOffset){
				if(myTransform.localScale.z >= LayerScaleOffset){
					myTransform.localScale = new Vector3(myTransform.localScale.x - LayerScaleOffset,myTransform.localScale.y - LayerScaleOffset,myTransform.localScale.z - LayerScaleOffset);
				}
			}
		}

        PerlinNoiseScale();

        if (IsSpecPower)
        {
            SpecPowered(true);
        }

        if (BrightnessIsDynamic)
        {
            Brightness();
        }
		
		myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y,myTransform.position.z);
	}
	
	/// <summary>
	/// Both later reads go through these references, so any call before this would hit nulls.
	/// </summary>
	private void CheckReferences () {
		accessEnvGat = GameObject.FindGameObjectWithTag("EnvGat").GetComponent<EnvironmentGator>();
		accessAtmosGat = accessEnvGat.GetComponent<AtmosGator>();
	}
	
	public void FirstRunSetUp(){

		CheckReferences ();

		if (cloudRampModifier > 1f) {
				cloudRampModifier--;
		}

        // Initial tint by color mode: gradient first, then fixed color, then the cube map color;
        // only the gradient and cube-map branches keep the material's alpha.
        if (UseGradient)
        {
            if (CloudType == CloudTypes.Base)
            {
                Color pColor = pRenderer.materials[0].color;
                pColor.r = cloudGradient.Evaluate(cloudRampModifier).r;
                pColor.g = cloudGradient.Evaluate(cloudRampModifier).g;
                pColor.b = cloudGradient.Evaluate(cloudRampModifier).b;
                pRenderer.materials[0].color = pColor;
            } else if (CloudType == CloudTypes.PerlinDomeCloud) {
                Color pColor = GetComponent<Renderer>().material.GetColor("_TintColor");
                pColor.r = cloudGradient.Evaluate(cloudRampModifier).r;
                pColor.g = cloudGradient.Evaluate(cloudRampModifier).g;
                pColor.b = cloudGradient.Evaluate(cloudRampModifier).b;
                GetComponent<Renderer>().material.SetColor("_TintColor", pColor);
            }

        } else {
            if (UseFixColor)
            {
                // A fixed base color takes its alpha from startAlpha.
                CloudsBaseColor.a = startAlpha;
                if (CloudType == CloudTypes.Base || CloudType == CloudTypes.Volumetric)
                {
                    pRenderer.material.color = CloudsBaseColor;
                } else if (CloudType == CloudTypes.PerlinDomeCloud) {
                    GetComponent<Renderer>().material.SetColor("_TintColor", CloudsBaseColor);
                }

            }else if (UseCubeMapColor){
                Color pColor = GetComponent<Renderer>().material.GetColor("_TintColor");
                pColor.r = accessEnvGat.CubeMapColorOut.r;
                pColor.g = accessEnvGat.CubeMapColorOut.g;
                pColor.b = accessEnvGat.CubeMapColorOut.b;
                GetComponent<Renderer>().material.SetColor("_TintColor", pColor);
            }

        }
        // Each cloud gets its own darkness from 0.1 to MaxDarkness unless ForceThisCloudDarkness
        // pins it to MaxDarkness.
        if (!ForceThisCloudDarkness)
        {     
            darknessTargetValue = Random.Range(0.1f, MaxDarkness);
        } else {
            darknessTargetValue = MaxDarkness;
        }
		
		if (CloudType != CloudTypes.PerlinDomeCloud) {
			if(!isAnimatingUV){
				// Zero cycles stops the sheet animation, so each particle shows a single fixed
				// tile.
				pRenderer.uvAnimationCycles = 0.0f;
			}
			
			if (isSingleTexture){
				pRenderer.uvAnimationXTile = 1;
				pRenderer.uvAnimationYTile = 1;
				pRenderer.uvAnimationCycles = 0.0f;
				xTextureOffset = 0f;
				yTextureOffset = 0f;
			}else{
				// A 4×4 tile grid; SwitchTextureTile's offsets in steps of 0.25 pick one of its 16
				// cells.
				pRenderer.uvAnimationXTile = 4;
				pRenderer.uvAnimationYTile = 4;
				pRenderer.uvAnimationCycles = 0.0f;
			}
			
			if (RandomizeCloudTileAtStart){
				SwitchTextureTile();
			}else{
				pRenderer.materials[0].mainTextureOffset = new Vector2(xTextureOffset,yTextureOffset);
			}

			if (HasMovement){
				myTransform.Translate(direction * MovementSpeed * Time.deltaTime, Space.World);
			}

			// Same test as BaseCloudsUpdate but without the upper bound, so a looping cloud
			// already beyond view is flagged for reset here.
			if (targetRef != null){
				distanceFromRef = Vector3.Distance (myTransform.position,targetRef.position);
				if(IsLoopingOver && distanceFromRef >= HowFarFromTargetBeforeReset){
					IsResettingPosition = true;
				}else if (!IsLoopingOver && distanceFromRef > maxViewDistance){
					// Non-looping clouds out of view are removed rather than reused.
					Destroy(gameObject);
				}
			}
		}else{
			//Particular of Perlin
            if (FixSpeed)
            {
			    // FixSpeed makes the inspector PerlinSpeed override any speed set by
			    // RandomizeSpeed.
			    MovementSpeed = PerlinSpeed;
            }

			// Perlin clouds move by shader scrolling, so speed goes to _Speed rather than the
			// transform.
			GetComponent<Renderer>().materials[0].SetFloat("_Speed", MovementSpeed);

			if (hasDarkness){
				float Dval = 0f;
				// Writes the darkness chosen above to the first material.
				gameObject.GetComponent<Renderer>().materials[0].SetFloat("_Darkness", darknessTargetValue + Dval);
			}
		
		}
		
		isFirstRun = false;
	}
	
	/// <summary>
	/// Restarts the gradient from 0 and sets the rate; DayCycleInSeconds must be nonzero, and e.g.
	/// 1200 gives 1/1200 per second.
	/// </summary>
	public void PrepareForHookUp(){

		cloudRampModifier = 0f;
		cloudRampSteps = 1.0f / accessEnvGat.DayCycleInSeconds;
	}
	
	/// <summary>
	/// Jumps the gradient to the current time of day, reading _TimeOfDay in the same unit as
	/// DayCycleInSeconds. After PrepareForHookUp, a 1200 cycle and _TimeOfDay 300 land at 0.25;
	/// without it the jump adds to the current position.
	/// </summary>
	public void PerformHookUp(){
		cloudRampSteps = 1.0f / accessEnvGat.DayCycleInSeconds;
		cloudRampModifier += (cloudRampSteps * accessEnvGat._TimeOfDay);
		if (cloudRampModifier > 1f)
		{
			cloudRampModifier--;
		}
		
		
		if (UseGradient){
            if (CloudType != CloudTypes.PerlinDomeCloud)
            {
                Color pColor = pRenderer.material.GetColor("_TintColor");
                pColor.r = cloudGradient.Evaluate(cloudRampModifier).r;
                pColor.g = cloudGradient.Evaluate(cloudRampModifier).g;
                pColor.b = cloudGradient.Evaluate(cloudRampModifier).b;
                pRenderer.material.SetColor("_TintColor", pColor);
            }
            else
            {
                Color pColor = GetComponent<Renderer>().materials[0].GetColor("_TintColor");
                pColor.r = cloudGradient.Evaluate(cloudRampModifier).r;
                pColor.g = cloudGradient.Evaluate(cloudRampModifier).g;
                pColor.b = cloudGradient.Evaluate(cloudRampModifier).b;
                GetComponent<Renderer>().materials[0].SetColor("_TintColor", pColor);
            }
		} 
		
		
		if (IsSpecPower) {
			SpecPowered (true);
		}
		
		// Only materials with _Brightness get dynamic brightness here.
		if (hasBrightness && BrightnessIsDynamic) {
			Brightness ();
		}
	}

	void BaseCloudsUpdate(){

		switch (_activeDirection) {
		case Directions.N:
			direction = Vector3.forward;
			break;
		case Directions.E:
			direction = Vector3.right;
			break;
		case Directions.S:
			direction = Vector3.back;
			break;
		case Directions.W:
			direction = Vector3.left;
			break;
		}
		
		// Turn one way for one phase, hold, turn back, hold again, then clear all timers and
		// repeat. Resetting keepDirectionTimer when the return turn ends is what creates the
		// second hold. The rotation turns the object only; travel below follows the world-space
		// direction.
		if (HasZigZagMovs) {
			if (firstTurnRight) {
					if (positiveRotationTimer < rotationTime) {
						positiveRotationTimer += 0.5f * Time.deltaTime;
						myTransform.RotateAroundLocal (Vector3.up, RotationSpeed * Time.deltaTime);
					} else if (keepDirectionTimer < rotationTime) {
						keepDirectionTimer += 0.5f * Time.deltaTime;
					} else if (negativeRotationTimer < rotationTime) {
						negativeRotationTimer += 0.5f * Time.deltaTime;
						myTransform.RotateAroundLocal (Vector3.up, -RotationSpeed * Time.deltaTime);
						if (negativeRotationTimer > rotationTime){
							keepDirectionTimer = 0f;
						}
					} else {
						positiveRotationTimer = 0f;
						negativeRotationTimer = 0f;
						keepDirectionTimer = 0f;
					}
			} else {
					if (negativeRotationTimer < rotationTime) {
						negativeRotationTimer += 0.5f * Time.deltaTime;
						myTransform.RotateAroundLocal (Vector3.up, -RotationSpeed * Time.deltaTime);
					} else if (keepDirectionTimer < rotationTime) {
						keepDirectionTimer += 0.5f * Time.deltaTime;
					} else if (positiveRotationTimer < rotationTime) {
						positiveRotationTimer += 0.5f * Time.deltaTime;
						myTransform.RotateAroundLocal (Vector3.up, RotationSpeed * Time.deltaTime);
						if (positiveRotationTimer > rotationTime){
							keepDirectionTimer = 0f;
						}
					} else {
						positiveRotationTimer = 0f;
						negativeRotationTimer = 0f;
						keepDirectionTimer = 0f;
					}
			}
		}

		// Inside the GDome below targetAltitude the cloud climbs at ReachHiAltAtThisSpeed units
		// per second, e.g. 6.2; otherwise it sinks at ReachLowAltAtThisSpeed, checked before the
		// move, so it can end up to one step below lowestAltitude.
		if (IsInsideTheGdome && myTransform.position.y < targetAltitude) {
				float moveSpeed = 0f;
				moveSpeed += ReachHiAltAtThisSpeed * Time.deltaTime;
				myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y + moveSpeed,myTransform.position.z);
		}else{
				float moveSpeed = 0f;
				moveSpeed += ReachLowAltAtThisSpeed * Time.deltaTime;
				if (myTransform.position.y > lowestAltitude){
					myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y - moveSpeed,myTransform.position.z);
				}
		}
		
		myTransform.Translate(direction * MovementSpeed * Time.deltaTime, Space.World);

		// Inside the GDome no reset or destroy happens; a looping cloud is flagged only between
		// the reset distance and maxViewDistance, so one beyond view is left alone.
		if (!IsInsideTheGdome) {
			if (targetRef != null){
				distanceFromRef = Vector3.Distance (myTransform.position,targetRef.position);
				if(IsLoopingOver && distanceFromRef >= HowFarFromTargetBeforeReset && distanceFromRef <= maxViewDistance){
					IsResettingPosition = true;
				}else if (!IsLoopingOver && distanceFromRef > maxViewDistance){
					Destroy(gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Percent of maxView rounded to a whole number, e.g. 1000 and 75 give 750.
	/// </summary>
	float HowFarFromTargetInPercentage(float maxView, float MaxDistPercentage){
		float dist = 0f;
		dist = maxView /100f * MaxDistPercentage;
		return Mathf.Round(dist);
	}

	/// <summary>
	/// Does nothing when no ParticleRenderer was found.
	/// </summary>
	public void SetInitialColor (Color col) {
		if (pRenderer != null) {
            pRenderer.material.color = col;
		}
	}

    /// <summary>
    /// Float Random.Range, so the altitude can be any value between altA and altB; it is also
    /// stored as the GDome climb target.
    /// </summary>
    public void RandomizeAltitude(float altA, float altB)
    {
        targetAltitude = Random.Range(altA, altB);
        SetAltitude(targetAltitude);
    }

    public void SetAltitude(float altitude)
    {
        transform.position = new Vector3(transform.position.x, altitude, transform.position.z);
    }
    
    public void RandomizeSpeed(float a,float b){
    	MovementSpeed = Random.Range(a,b);
    } 
	
	/// <summary>
	/// Picks one of 16 tiles and moves the bump map by the same offset so the normals line up with
	/// the color tile.
	/// </summary>
	void SwitchTextureTile(){
		xTextureOffset = RandomizeFourByFourTiles();
		yTextureOffset = RandomizeFourByFourTiles();
		
		pRenderer.materials[0].mainTextureOffset = new Vector2(xTextureOffset,yTextureOffset);
		
		if (pRenderer.materials[0].HasProperty("_BumpMap")){
			pRenderer.materials[0].SetTextureOffset("_BumpMap",new Vector2(xTextureOffset,yTextureOffset));
		}
	}
	
	/// <summary>
	/// Int Random.Range(0, 4) yields 0 to 3, mapped to offsets 0, 0.25, 0.5 or 0.75.
	/// </summary>
	float RandomizeFourByFourTiles(){
		float a = 0f;
		int r = Random.Range(0,4);
		if(r == 0){
				a =  0f;
			} else if (r == 1){
				a = 0.25f;
			} else if (r == 2){
				a = 0.5f;
			} else if (r == 3){
				a = 0.75f;
			}
		return a;
	}
	
	/// <summary>
	/// Needs a ParticleEmitter on the same object as pRenderer.
	/// </summary>
	public void SetParticleMinMaxSize(float min, float max){
		pRenderer.GetComponent<ParticleEmitter>().minSize = min;
		pRenderer.GetComponent<ParticleEmitter>().maxSize = max;
	}
	
	public void ColorFollowGradient(){
        if (CloudType != CloudTypes.PerlinDomeCloud)
        {
            if (UseGradient)
            {
                Color rendCol = pRenderer.material.GetColor("_TintColor");
                rendCol.r = cloudGradient.Evaluate(cloudRampModifier).r;
                rendCol.g = cloudGradient.Evaluate(cloudRampModifier).g;
                rendCol.b = cloudGradient.Evaluate(cloudRampModifier).b;
                pRenderer.material.SetColor("_TintColor", rendCol);
            }

			if (CloudType == CloudTypes.Volumetric) {
				if (UseGradient) {
						volCloudHiLightColor = Color.white;
				}
				// Moves 5% of the gap each frame regardless of frame time, e.g. 0.2 toward 0.6
				// gives 0.22 after one frame.
				currentDensityOffset = Mathf.Lerp (currentDensityOffset, targetDensityOffset, 0.05f);
				if (hasDarkness) {
					AdjustDarkness ();
				}
			}else if (hasDarkness) {
				AdjustDarkness ();
			}

        }
        else if (CloudType == CloudTypes.PerlinDomeCloud)
        {
			if (UseGradient) {
                Color pColor = GetComponent<Renderer>().material.GetColor("_TintColor");
                pColor.r = cloudGradient.Evaluate(cloudRampModifier).r;
                pColor.g = cloudGradient.Evaluate(cloudRampModifier).g;
                pColor.b = cloudGradient.Evaluate(cloudRampModifier).b;
                GetComponent<Renderer>().material.SetColor("_TintColor", pColor);
            }
            else
            {
                // A fixed color is left as FirstRunSetUp set it; only the cube-map mode is
                // refreshed each frame.
                if (!UseFixColor)
                {
                    if (UseCubeMapColor){
                        Color pColor = GetComponent<Renderer>().material.GetColor("_TintColor");
                        pColor.r = accessEnvGat.CubeMapColorOut.r;
                        pColor.g = accessEnvGat.CubeMapColorOut.g;
                        pColor.b = accessEnvGat.CubeMapColorOut.b;
                        GetComponent<Renderer>().material.SetColor("_TintColor", pColor);

                    }
                }
            }

			// Specular follows the directional light's RGB and keeps the material's own specular
			// alpha.
			if (IsSpecPower || hasSpecColor) {
                Color specCol = GetComponent<Renderer>().material.GetColor("_SpecColor");
                specCol.r = accessEnvGat.DirLightColor_Output.r;
                specCol.g = accessEnvGat.DirLightColor_Output.g;
                specCol.b = accessEnvGat.DirLightColor_Output.b;

				GetComponent<Renderer>().material.SetColor("_SpecColor", specCol);
			} 

			if (hasDarkness) {
				AdjustDarkness();
			}

		}
		
	}
	
	/// <summary>
	/// Maps ovcValue 0, 1 and 2 to the Clear, Cloudy and Ovc alpha fields for this CloudPurpose,
	/// and for blended Perlin clouds to blend targets 0, 0.5 and 1; other values change nothing.
	/// </summary>
	void Alpha(int ovcValue){
		
		if (ovcValue == 0){
			if(CloudPurpose == InGameCloudsFunctions.OverCast || CloudPurpose == InGameCloudsFunctions.OCStart){
					AdjustAlpha (accessAtmosGat.OvcAlphaClear);	
			} else if (CloudPurpose == InGameCloudsFunctions.OverCastL1){
				AdjustAlpha(accessAtmosGat.OvcL1AlphaClear);		
			} else if (CloudPurpose == InGameCloudsFunctions.OverCastL2){
				AdjustAlpha (accessAtmosGat.OvcL2AlphaClear);		
			} else if (CloudPurpose == InGameCloudsFunctions.SpecPoweredL3){
				AdjustAlpha (accessAtmosGat.OvcL3AlphaClear);		
			}
			if (CloudType == CloudTypes.PerlinDomeCloud && hasBlendTexture){
				BlendPerlinTextures(0.0f);
			}
		} else if (ovcValue == 1){
			if(CloudPurpose == InGameCloudsFunctions.OverCast|| CloudPurpose == InGameCloudsFunctions.OCStart){
					AdjustAlpha (accessAtmosGat.OvcAlphaCloudy);
			} else if (CloudPurpose == InGameCloudsFunctions.OverCastL1){
				AdjustAlpha(accessAtmosGat.OvcL1AlphaCloudy);		
			} else if (CloudPurpose == InGameCloudsFunctions.OverCastL2){
				AdjustAlpha (accessAtmosGat.OvcL2AlphaCloudy);
			} else if (CloudPurpose == InGameCloudsFunctions.SpecPoweredL3){
				AdjustAlpha (accessAtmosGat.OvcL3AlphaCloudy);		
			}
			if (CloudType == CloudTypes.PerlinDomeCloud && hasBlendTexture){
				BlendPerlinTextures(0.5f);
			}
		} else if (ovcValue == 2){
			if(CloudPurpose == InGameCloudsFunctions.OverCast|| CloudPurpose == InGameCloudsFunctions.OCStart){
					AdjustAlpha (accessAtmosGat.OvcAlphaOvc);
			} else if (CloudPurpose == InGameCloudsFunctions.OverCastL1){
				AdjustAlpha(accessAtmosGat.OvcL1AlphaOvc);
			} else if (CloudPurpose == InGameCloudsFunctions.OverCastL2){
				AdjustAlpha (accessAtmosGat.OvcL2AlphaOvc);
			} else if (CloudPurpose == InGameCloudsFunctions.SpecPoweredL3){
				AdjustAlpha (accessAtmosGat.OvcL3AlphaOvc);		
			}
			if (CloudType == CloudTypes.PerlinDomeCloud && hasBlendTexture){
				BlendPerlinTextures(1f);
			}
		}
		
		
	}
	
	/// <summary>
	/// Overrides apply in order: NightAlpha at night or evening, DayAlpha at other times, and the
	/// alpha curve last, so a curve replaces both.
	/// </summary>
	public void AdjustAlpha(float alpha){
		float newAlpha = 0f;
        if (FixNightAlpha)
        {
			if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.Night || accessEnvGat._tod == EnvironmentGator.TimeOfDay.Evening) {
					alpha = NightAlpha;
			}
        }

        if (FixDayAlpha)
        {
			if (accessEnvGat._tod != EnvironmentGator.TimeOfDay.Night && accessEnvGat._tod != EnvironmentGator.TimeOfDay.Evening) {
					alpha = DayAlpha;
			}
        }

        if (UseAlphaCurve)
        {
            alpha = (AlphaCurve.Evaluate(cloudRampModifier));
        }
 
		if (CloudType == CloudTypes.Base) {
			// A Base cloud not flagged for reset eases toward alpha; one flagged fades toward 0 at
			// smooth time 250 × deltaTime instead.
			if (!IsResettingPosition) {
				var pColor = pRenderer.material.GetColor("_TintColor");
				if (pColor.a != alpha) {
					newAlpha = Mathf.SmoothDamp (pColor.a, alpha, ref CloudAlphaRefVelocity , AlphaSpeed * Time.deltaTime);
				} else {
					newAlpha = alpha;
				}
				pRenderer.material.SetColor ("_TintColor", new Color (pColor.r, pColor.g, pColor.b, newAlpha));
			} else {
				var pColor = pRenderer.material.GetColor("_TintColor");
				// Once alpha drops to 0.01 or below, the cloud jumps to the respawn x plus a
				// random 0 to maxViewDistance / 2, e.g. 0 to 500 for a 1000 far plane, and later
				// calls fade it back in from 0.
				if (pColor.a > 0.01f) {
					newAlpha = Mathf.SmoothDamp (pColor.a, 0, ref CloudAlphaRefVelocity, 250f * Time.deltaTime);
				} else {
					if (SwitchTextTileOnRespawn){
						SwitchTextureTile();
					}
					newAlpha = 0;
					myTransform.position = new Vector3 (reSpawnPoint.x + Random.Range(0,maxViewDistance/2f), reSpawnPoint.y, reSpawnPoint.z);
					IsResettingPosition = false;
				}
				pRenderer.material.SetColor ("_TintColor", new Color (pColor.r, pColor.g, pColor.b, newAlpha));
			}
		} else if (CloudType == CloudTypes.PerlinDomeCloud) {
				var pColor = GetComponent<Renderer>().material.GetColor("_TintColor");
				if (pColor.a != alpha) {
						newAlpha = Mathf.SmoothDamp (pColor.a, alpha, ref CloudAlphaRefVelocity , AlphaSpeed * Time.deltaTime);
				} else {
						newAlpha = alpha;
				}
				GetComponent<Renderer>().material.SetColor("_TintColor",new Color (pColor.r,pColor.g,pColor.b,newAlpha));
				
				//apply normalMaps
				if (hasNormalMap) {
					NormalMaps();
				}
			
		} else if (CloudType == CloudTypes.Volumetric) {

		}
	}
	
	/// <summary>
	/// Sets alpha at once, without easing. isPerlin picks the Renderer tint path; otherwise
	/// pRenderer's main color is used.
	/// </summary>
	public void SetAlphaTo(float alpha,bool isPerlin){
		startAlpha = alpha;
		if (!isPerlin) {
				var pColor = pRenderer.material.color;
				pRenderer.material.color = new Color (pColor.r, pColor.g, pColor.b, alpha);
		}else{
			if (FixDayAlpha) {
					if (accessEnvGat._tod != EnvironmentGator.TimeOfDay.Evening && accessEnvGat._tod != EnvironmentGator.TimeOfDay.Night) {
							alpha = DayAlpha;
					}
			}
			if (FixNightAlpha) {
					if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.Night || accessEnvGat._tod == EnvironmentGator.TimeOfDay.Evening) {
							alpha = NightAlpha;
					}
			}
            // With an alpha curve the tint starts at 0 so AdjustAlpha fades it in along the curve.
            if (UseAlphaCurve)
            {
                alpha = 0;
                startAlpha = alpha;
            }

			var pColor = GetComponent<Renderer>().material.GetColor("_TintColor");
			GetComponent<Renderer>().material.SetColor("_TintColor",new Color (pColor.r,pColor.g,pColor.b,alpha));
		}
		AdjustAlphaToOne = false;
		AdjustAlphaToZero = false;
	}
	
	void AdjustDarkness(){
		float nightOffset = 0f;
		float target = 0f;
		float darknessValue = GetComponent<Renderer>().material.GetFloat("_Darkness");
		if (target > 1f) {
				target = 0.99f;
		}
		if (target <= 0f) {
				target = 0.0f;
		}
		
        GetComponent<Renderer>().material.SetFloat("_Darkness", target);
	}

	public void Brightness(){

		// The dynamic path eases _Brightness by 0.05 × deltaTime of the gap and clamps it to 0–12
		// unless OverrideBrightness is set; the fixed path writes FixBrightness directly.
		if (BrightnessIsDynamic) {
				float PercentageValue = 0f;

				if (MultiplyBrightness) {
						PercentageValue *= BrightnessMultiplier;
				}

				float bright = GetComponent<Renderer>().material.GetFloat ("_Brightness");
				float target = Mathf.Lerp (bright, PercentageValue, 0.05f * Time.deltaTime);

				if (!OverrideBrightness) {
						if (target > 12f) {
								target = 12f;
						} else if (target < 0f) {
								target = 0f;
						}
				}
				
				// Stores the value read before this write, which ThunderLighting uses as its base.
				lastBrightness = bright;

				GetComponent<Renderer>().material.SetFloat ("_Brightness", target);
		}else{
			GetComponent<Renderer>().material.SetFloat ("_Brightness", FixBrightness);
			lastBrightness = FixBrightness;
		}
	}

	/// <summary>
	/// Without IsSpecPower the strength is NormalMapMax; with it, the target doubles from 5 before
	/// SunSet until _EveningStart and from 5 before SunRise until _MidMorningStart. Clamping to 0–1
	/// means NormalMapMax 0.4 peaks at 0.8, while 1 gains nothing.
	/// </summary>
	void NormalMaps() {
        if (AutoNormalMap)
        {
			float target = 0f;
            if (IsSpecPower) {
				float NMValue = GetComponent<Renderer>().material.GetFloat("_AddNormalMap");				
				float TimedModifier = 0f;
				
				if (accessEnvGat._TimeOfDay > accessEnvGat.SunSet - 5f && accessEnvGat._TimeOfDay <accessEnvGat._EveningStart) {
						TimedModifier = 2f;
				} else if (accessEnvGat._TimeOfDay > accessEnvGat.SunRise - 5f && accessEnvGat._TimeOfDay < accessEnvGat._MidMorningStart) {
						TimedModifier = 2f;
				}else {
						TimedModifier = 1f;
				}
				target = Mathf.Lerp (NMValue, NormalMapMax * TimedModifier, 0.5f * Time.deltaTime);
			}else{
					target = NormalMapMax;
				}
				
				if (target > 1f) {
						target = 1f;
				}
				
				if (target < 0f) {
						target = 0f;
				}
				
				GetComponent<Renderer>().material.SetFloat ("_AddNormalMap", target);
        }
	}
    /// <summary>
    /// Eases _BlendTextures by 0.05 × deltaTime of the gap per call, e.g. 0 toward 1 at a
    /// 0.02-second frame moves to 0.001.
    /// </summary>
    public void BlendPerlinTextures(float blendTargetValue)
    {
        float prevValue = GetComponent<Renderer>().material.GetFloat("_BlendTextures");
        float blendValue = Mathf.Lerp(prevValue, blendTargetValue, 0.05f * Time.deltaTime);
        GetComponent<Renderer>().material.SetFloat("_BlendTextures", blendValue);
    }
    public void PerlinNoiseScale(){
    	GetComponent<Renderer>().material.SetFloat("_Scale", PerlinScale);
    }

	/// <summary>
	/// A zero tiling axis becomes 1; the same tiling goes to the main, _PerlinTex, _BumpMap and
	/// _OVCTex textures so all layers stay aligned. MatCurrent must be set first.
	/// </summary>
	public void PerlinCloudsTiling(){
		
		if (EGCP_Tiling.x == 0f ) {
			EGCP_Tiling.x = 1f;
		}
		if (EGCP_Tiling.y == 0f) {
			EGCP_Tiling.y = 1f;
		}
		
		MatCurrent.mainTextureScale = EGCP_Tiling;
        MatCurrent.SetTextureScale("_PerlinTex", EGCP_Tiling);
        if (hasNormalMap)
        {
            MatCurrent.SetTextureScale("_BumpMap", EGCP_Tiling);
        }
		if (hasBlendTexture){
			MatCurrent.SetTextureScale("_OVCTex", EGCP_Tiling);
		}
		
	}

	/// <summary>
	/// Spec power target: ×2.2 at night or evening, ×1.8 at sunset or sunrise, otherwise ÷1.5 when
	/// overcast; MaxSpecPow 20 gives 44, 36 or about 13.3. init writes it directly, other calls
	/// ease 0.5 × deltaTime of the gap.
	/// </summary>
	public void SpecPowered(bool init){    

		
			float target = MaxSpecPow;
							
			if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.Night || accessEnvGat._tod == EnvironmentGator.TimeOfDay.Evening) {
					target *= 2.2f;
			} else if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.SunSet || accessEnvGat._tod == EnvironmentGator.TimeOfDay.SunRise) {
					target *= 1.8f;
			} else if (accessAtmosGat.WeatherNow == AtmosGator.WeatherStatuses.overcast) {
					target /= 1.5f;
			}

			if (!init) {
					float specPow = GetComponent<Renderer>().material.GetFloat ("_SpecPow");
					float targetValue = Mathf.Lerp (specPow, target, 0.5f * Time.deltaTime);
					GetComponent<Renderer>().material.SetFloat ("_SpecPow", targetValue);
			} else {
					GetComponent<Renderer>().material.SetFloat ("_SpecPow", target);
			}

	}

    /// <summary>
    /// Example: lastBrightness 4, TLStrength 2, TLDuration 0.5 gives 6 at 0.25 s; Mathf.Lerp clamps
    /// past the end, and reaching TLDuration restores the base and ends the flash.
    /// </summary>
    private void ThunderLighting()
    {
        tlTimer += Time.deltaTime;
        // The flash pushes brightness from lastBrightness up to lastBrightness times TLStrength
        // over TLDuration.
        float target = Mathf.Lerp(lastBrightness, lastBrightness*TLStrength, tlTimer / TLDuration);
        GetComponent<Renderer>().material.SetFloat("_Brightness", target);

        if (tlTimer >= TLDuration)
        {
            GetComponent<Renderer>().material.SetFloat("_Brightness", lastBrightness);
            TLActive = false;
            tlTimer = 0f;
        }
    }

    /// <summary>
    /// Event handler; a new event during a flash continues from the current timer rather than
    /// restarting.
    /// </summary>
    public void ActivateTL()
    {
        TLActive = true;
    }

	/// <summary>
	/// Entering a trigger tagged "GDome" switches Base clouds to climbing and suspends their
	/// distance checks.
	/// </summary>
	void OnTriggerEnter(Collider other){
			if (other.tag == "GDome")
					IsInsideTheGdome = true;
	}

	void OnTriggerExit(Collider other){
			if (other.tag == "GDome")
					IsInsideTheGdome = false;
	}

    void OnDisable()
    {
        if (HasTL)
        {
            EGEventsManager.OnTLActive -= new EGEventsManager.TLActive(ActivateTL);
        }
    }
}
