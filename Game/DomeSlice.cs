/*
 * Animates one cloud slice of the dome. Each frame it turns about the up axis and eases the
 * material's "_Tint" alpha toward 0.96 or 0. It also recolors the tint from a gradient that
 * advances over the day cycle, copies the EnvironmentGator's directional light color into
 * "_SpecColor", and eases "_Darkness" toward a per-slice target set by weather and time of day. On
 * its first Update, or when DomeGator calls FirstRunSetUp, it takes the parent DomeGator's
 * gradient, places the gradient position from the current time of day, and chooses whether to fade
 * in. Weather-change and new-day events, subscribed only while enabled, turn AlphaUp off in fully
 * clear weather and on otherwise.
 */
using UnityEngine;

public class DomeSlice : MonoBehaviour
{
    EnvironmentGator accessEnvGat;
	Transform myTransform;
	// HANDLE SLICE ALPHA
	public float RotationSpeed = 0.001f;
    /// <summary>
    /// true fades "_Tint" alpha toward 0.96; false fades it toward 0.
    /// </summary>
    public bool AlphaUp = true;
	public bool isForcedToShow;
	float newAlpha;
    /// <summary>
    /// Multiplied by deltaTime and passed to SmoothDamp as the smoothing time. At 60 fps, 400 gives
    /// about 6.7 s.
    /// </summary>
    public float NewAlphaSpeed = 400;
	float CloudAlphaRefVelocity;

	public Gradient DomeSliceGradient;
	/// <summary>
	/// Gradient fraction per second, 1 / DayCycleInSeconds; domeSliceRampModifier is the current
	/// position, kept in 0..1.
	/// </summary>
	float domeSliceRampSteps;
	float domeSliceRampModifier;

    public bool UseGradient = true;

    private Color newColor;
    

    // darkness handling is taken care off, target darkness is remembered before season change:
    float darknessTargetValue = 0.1f;
    bool isFirstRun = true;
    private Color alphaCol;

    public float DarknessSpeed = 5f;

    private float darknessRefSpeed;
    private float currentDarkness;
    private float darknessModifier;
    private float newDarkness;

    /// <summary>
    /// These flags are cached in Start from the material's properties, so Color only touches
    /// properties that exist.
    /// </summary>
    private bool applyDarkness;
    private bool applyNormalMap;
    private bool applySpecular;


    void OnEnable()
    {

        // The handlers are added here and removed in OnDisable, so a slice that DomeGator
        // deactivates stops reacting to events.
        EGEventsManager.OnWexChanged += WeatherIsChanged;
        EGEventsManager.OnNewDay += NewDay;
    }



	// Use this for initialization
	void Awake ()
    {
        accessEnvGat = GameObject.FindGameObjectWithTag("EnvGat").GetComponent<EnvironmentGator>();
    }

	void Start ()
    {
        myTransform  = transform; 
        // Each slice picks its own target between 0 and 0.2, so the slices differ in darkness.
        darknessTargetValue = 0.0f + Random.Range(0f, 0.2f);

        if (gameObject.GetComponent<Renderer>().materials[0].HasProperty("_Darkness"))
        {
            applyDarkness = true;
        }
        else
        {
            applyDarkness = false;
        }

        
        // Reading Renderer.material gives this renderer its own material instance, so tint and
        // darkness changes affect only this slice.
        if (gameObject.GetComponent<Renderer>().material.HasProperty("_BumpTex"))
        {

            applyNormalMap = true;
            
        }
        else
        {
            applyNormalMap = false;
        }

        if (gameObject.GetComponent<Renderer>().material.HasProperty("_SpecColor"))
        {
            applySpecular = true;
        }
        else
        {
            applySpecular = false;

        }
        
        
    }
	
	// Update is called once per frame
	void Update () {

        if (isFirstRun)
        {
            FirstRunSetUp();   
        }


		// rotation
		myTransform.RotateAround( Vector3.up, RotationSpeed * Time.deltaTime);

        if (AlphaUp)
        {
            Alpha(0.96f);

        }
        else
        {
            Alpha(0.0f);

        }

        Color(UseGradient);


	}

    public void FirstRunSetUp()
    {
        // ramp slice color SETUP
        domeSliceRampSteps = 1.0f / accessEnvGat.DayCycleInSeconds;
        DomeSliceGradient = transform.parent.GetComponent<DomeGator>().SlicesColorGradient;

        // ramp slice color staff
        domeSliceRampModifier = 0f;
        // For example, with DayCycleInSeconds 1200 and _TimeOfDay 600, the gradient position
        // starts at 0.5.
        domeSliceRampModifier += domeSliceRampSteps * accessEnvGat._TimeOfDay;

        // A single subtraction brings back into 0..1 only values below 2.
        if (domeSliceRampModifier > 1.0f)
        {
            domeSliceRampModifier -= 1;
        };
        

        Color newCol = gameObject.GetComponent<Renderer>().material.GetColor("_Tint");
        newCol.r = DomeSliceGradient.Evaluate(domeSliceRampModifier).r;
        newCol.g = DomeSliceGradient.Evaluate(domeSliceRampModifier).g;
        newCol.b = DomeSliceGradient.Evaluate(domeSliceRampModifier).b;

        // In fully clear weather the alpha is zeroed at once, so the slice starts invisible
        // instead of fading out.
        if (accessEnvGat.CheckForFullClearWex() == true)
        {
            newCol.a = 0.0f;
        }

        gameObject.GetComponent<Renderer>().material.SetColor("_Tint", newCol);

        // NewDay sets AlphaUp from the current weather, which decides whether Update fades in or
        // out.
        NewDay();
        isFirstRun = false;
    }

    void Color(bool useGradient)
    {


        if (useGradient)
        {
            // ramp slice color
            domeSliceRampModifier += domeSliceRampSteps * Time.deltaTime;

           

            if (domeSliceRampModifier > 1.0f)
            {
                domeSliceRampModifier -= 1;
            };

            newColor = myTransform.GetComponent<Renderer>().material.GetColor("_Tint");
            newColor.r = DomeSliceGradient.Evaluate(domeSliceRampModifier).r;
            newColor.g = DomeSliceGradient.Evaluate(domeSliceRampModifier).g;
            newColor.b = DomeSliceGradient.Evaluate(domeSliceRampModifier).b;


            myTransform.GetComponent<Renderer>().material.SetColor("_Tint", newColor);
        }

        if (applySpecular)
        {
            Color DirColor = gameObject.GetComponent<Renderer>().material.GetColor("_SpecColor");

            DirColor.r = accessEnvGat.DirLightColor_Output.r;
            DirColor.g = accessEnvGat.DirLightColor_Output.g;
            DirColor.b = accessEnvGat.DirLightColor_Output.b;
            
            gameObject.GetComponent<Renderer>().material.SetColor("_SpecColor", DirColor);
        }


        if (applyDarkness)
        {
          
            darknessModifier = 0f;
            newDarkness = 0f;
            // in general set a bit brighter if its clear and dark on overcast heavy rain etc
            if (!accessEnvGat.CheckForClearWeather())
            {
                darknessModifier = 0.2f;
            }
            else
            {
                darknessModifier = 0.1f;
            }

            currentDarkness = myTransform.GetComponent<Renderer>().material.GetFloat("_Darkness");

            // at after noon turn down a little
            if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.AfterNoon)
            {
                darknessModifier += 0.05f;
                
            }

            if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.SunSet || accessEnvGat._tod == EnvironmentGator.TimeOfDay.Evening || accessEnvGat._tod == EnvironmentGator.TimeOfDay.Night)
            {

                darknessModifier += 0.05f;
            }

            
            // The smoothing time DarknessSpeed is used as is, not scaled by deltaTime. The result
            // is then clamped to 0..1.
            newDarkness = Mathf.SmoothDamp(currentDarkness, darknessTargetValue + darknessModifier, ref darknessRefSpeed, DarknessSpeed);
            if (newDarkness > 1f)
            {
                newDarkness = 1f;
            }

            if (newDarkness <= 0f)
            {

                newDarkness = 0f;
            }

            gameObject.GetComponent<Renderer>().material.SetFloat("_Darkness", newDarkness);
        }
    }

    /// <summary>
    /// Sets "_Darkness" immediately. It adds 0.2 for unclear weather and 0.2 for evening or night,
    /// unlike Color's 0.1/0.2 plus 0.05 steps. For example, a target of 0.1 on a clear evening
    /// starts at 0.3, and Color then eases it toward 0.25.
    /// </summary>
    public void SetDarknessAtStart()
    {

        if (gameObject.GetComponent<Renderer>().materials[0].HasProperty("_Darkness"))
        {
            darknessModifier = 0f;

            if (!accessEnvGat.CheckForClearWeather())
            {
                darknessModifier = 0.2f;
            }
            else
            {
                darknessModifier = 0.0f;
            }

            if (accessEnvGat._tod == EnvironmentGator.TimeOfDay.Evening || accessEnvGat._tod == EnvironmentGator.TimeOfDay.Night)
            {

                darknessModifier += 0.20f;
            }

            gameObject.GetComponent<Renderer>().material.SetFloat("_Darkness", darknessTargetValue + darknessModifier);
        }
    }

    // also handles fades;
    void Alpha(float targetAlpha)
    {
		alphaCol = gameObject.GetComponent<Renderer>().material.GetColor("_Tint");

        newAlpha = 0f;

		// Exact float comparison; once SmoothDamp reaches the target, the target value is written
		// directly.
		if (alphaCol.a != targetAlpha)
        {
            newAlpha = Mathf.SmoothDamp(alphaCol.a, targetAlpha, ref CloudAlphaRefVelocity, NewAlphaSpeed * Time.deltaTime);
        }
        else
        {
            newAlpha = targetAlpha;
        }

        gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(alphaCol.r, alphaCol.g, alphaCol.b, newAlpha));
    }

    /// <summary>
    /// Fades alpha toward 0 whatever AlphaUp is, and snaps it to 0 once it is at or below 0.001.
    /// </summary>
    void SetSleep()
    {
		alphaCol = gameObject.GetComponent<Renderer>().material.GetColor("_Tint");

		newAlpha = 0f;

		if (alphaCol.a > 0.001f)
        {
            
            newAlpha = Mathf.SmoothDamp(alphaCol.a, 0f, ref CloudAlphaRefVelocity, NewAlphaSpeed * Time.deltaTime);
			
        }
        else
        {
            newAlpha = 0f;
            
        }

		
			gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(alphaCol.r, alphaCol.g, alphaCol.b, newAlpha));
		
    }

    #region Events
    /// <summary>
    /// Each handler sets AlphaUp from CheckForFullClearWex: false in fully clear weather, true
    /// otherwise.
    /// </summary>
    void WeatherIsChanged()
    {
        if (accessEnvGat.CheckForFullClearWex())
        {
            AlphaUp = false;
        }
        else
        {
            AlphaUp = true;
        }
    }

    void NewDay()
    {
        if (accessEnvGat.CheckForFullClearWex())
        {
            AlphaUp = false;
        }
        else
        {
            AlphaUp = true;
        }
    }


    void OnDisable()
    {
        EGEventsManager.OnWexChanged -= WeatherIsChanged;
        EGEventsManager.OnNewDay -= NewDay;
    }
    #endregion
}
