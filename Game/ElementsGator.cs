/*
 * Drives a weather effects rig in Unity: Awake finds a thunder object, a wind zone and the
 * precipitation particle systems among the children by name, and Start silences and hides the
 * precipitation systems. Update first settles which transform to follow: a preset target, the
 * object's own parent, or one passed in through the EGEventsManager.OnElementsGatorSet event.
 * After that it copies the target's position every frame while in dyn mode.
 * SetCurrentPrecipitation is meant to be called over and over with a weather code. Each call moves
 * rain, snow and mist one step toward the target and switches the thunder and wind settings, so a
 * transition only finishes across many calls. Private helpers fade the mist tint alpha, and the
 * IEnumerator methods switch named children on or off after a delay.
 */
using UnityEngine;
using System.Collections;

// This Script controls all Elements Gator specific functionality for
// automatic and manual modes.
/// <summary>
/// Elements gator Main script
/// </summary>
public class ElementsGator : MonoBehaviour
{
    /// <summary>
    /// Holds the type of precipitations particle system used.
    /// </summary>
    public enum EgPrecipitationPSystems { egDefault, external }
    /// <summary>
    /// Cached in Awake so later per-frame code does not fetch the transform again.
    /// </summary>
    private Transform myTransform;
    /// <summary>
    /// Holds the target transform that the Egator will follow.
    /// </summary>
    public Transform TransformToFollow;
    /// <summary>
    /// Receives a broadcast event from a parent root gameObject.
    /// </summary>
    public bool receiveBroadCast; // It will welcome/or not ElementsGatorSetParent method
    /// <summary>
    /// Use or not a custom Precipitations sistem composer.
    /// </summary>
    public EgPrecipitationPSystems egPrecipitationParticlesSystems;
    /// <summary>
    /// Found by child name in Awake; ps_GroundMist is a child of ps_PrecipitationsMist, so it is
    /// never visible while the precipitation mist object is inactive.
    /// </summary>
    private ParticleSystem ps_Rain, ps_Snow, ps_PrecipitationsMist, ps_GroundMist;
    /// <summary>
    /// Its wexSet is switched per weather phase only while WindZoneActive is true.
    /// </summary>
    private EGWindZone egWindZone;
    /// <summary>
    /// Child object holding an EGTLSystem component; Awake starts it inactive and
    /// SetCurrentPrecipitation turns it on for rain, storm and non-clear calm weather.
    /// </summary>
    private GameObject thunder;

    /// <summary>
    /// Toggles editor contextual help-msg for this object.
    /// </summary>
    public bool setEditorHelperMsg;
    /// <summary>
    /// Fixed position or dynamic following of the target.
    /// </summary>
    public enum RuntimePositions { fix, dyn};
    /// <summary>
    /// With fix, Update stops moving the object once the target is chosen, so it stays at the
    /// position it had at that point.
    /// </summary>
    public RuntimePositions RuntimePosition = RuntimePositions.dyn;
    /// <summary>
    /// True while Update is still settling the follow target; once it is false, Update only follows
    /// the target's position.
    /// </summary>
    private bool isFirstRunState = true;
    /// <summary>
    /// Enable this to turn on Elements Gator assets inside your scene
    /// </summary>
    public bool ElementsAreActive = true;

    /// <summary>
    /// Use this to switch external emitter custom setup if any
    /// </summary>
    public string ExternalRainParticleSys = string.Empty;
    /// <summary>
    /// Use this to switch external emitter custom setup if any
    /// </summary>
    public string ExternalSnowParticleSys = string.Empty;
    /// <summary>
    /// Rain particle system minimum emission rate value
    /// </summary>
    public float RainMinEmission = 100f;
    /// <summary>
    /// Rain particle system maximum emission rate value
    /// </summary>
    public float RainMaxEmission = 150f;
    /// <summary>
    /// Rain particle system minimum speed
    /// </summary>
    public float LightRainSpeed = 30f;
    /// <summary>
    /// Rain particle system maximum speed
    /// </summary>
    public float HeavyRainSpeed = 60f;

    /// <summary>
    /// Enable wind zone settings for each weather phase
    /// </summary>
    public bool WindZoneActive = true;

    /// <summary>
    /// Snow particle system minimum emission rate value
    /// </summary>
    public float SnowMinEmission = 100f;
    /// <summary>
    /// Snow particle system maximum emission rate value
    /// </summary>
    public float SnowMaxEmission = 150f;
    /// <summary>
    /// Enable or disable mist particle systems for weather phases
    /// </summary>
    public bool[] Ps_MistPrec_Activations; //0 Lrain 1 Hrain 2 Lsnow 3 Hsnow

    void OnEnable()
    {
	
		// Paired with the removal in OnDisable, so only enabled instances react to the event.
		EGEventsManager.OnElementsGatorSet += ElementsGatorSetParent;

    }

    void Awake ()
	{
        // Every later lookup (FindChild, parenting, following) goes through this cached transform.
        myTransform = transform;

        // The thunder child is hidden at once, so nothing plays until a weather call turns it on.
        thunder = (GameObject)myTransform.FindChild("EGTLSystem").gameObject; 
        thunder.gameObject.SetActive(false);
        // In egDefault mode the rain and snow children have fixed names; in external mode their
        // names come from the two string fields, which must then match existing children.
        if (egPrecipitationParticlesSystems == EgPrecipitationPSystems.egDefault)
        {
            ps_Rain = myTransform.FindChild("PS_Rain").transform.GetComponent<ParticleSystem>();
            ps_Snow = myTransform.FindChild("PS_Snow").transform.GetComponent<ParticleSystem>();
            ps_PrecipitationsMist = myTransform.FindChild("PS_MistP").transform.GetComponent<ParticleSystem>();
            ps_GroundMist = ps_PrecipitationsMist.transform.FindChild("GroundMist").transform.GetComponent<ParticleSystem>();
            // In default mode the external names are not needed after the lookups above, so they
            // are set to null.
            ExternalRainParticleSys = null;
            ExternalSnowParticleSys = null;
        }
        else if (egPrecipitationParticlesSystems == EgPrecipitationPSystems.external)
        {
            ps_Rain = myTransform.FindChild(ExternalRainParticleSys).transform.GetComponent<ParticleSystem>();
            ps_Snow = myTransform.FindChild(ExternalSnowParticleSys).transform.GetComponent<ParticleSystem>();
            // The mist and ground mist lookups are the same in both modes.
            ps_PrecipitationsMist = myTransform.FindChild("PS_MistP").transform.GetComponent<ParticleSystem>();
            ps_GroundMist = ps_PrecipitationsMist.transform.FindChild("GroundMist").transform.GetComponent<ParticleSystem>();
        }
        // The wind zone must exist as a child named EGWindZone even when WindZoneActive is false,
        // because Start reads it to hide it.
        egWindZone = (EGWindZone)myTransform.FindChild("EGWindZone").gameObject.GetComponent<EGWindZone>();
        
    }

    void Start()
    {

        // Starting emission at zero makes the first weather call ramp up from nothing; for
        // example, light rain then climbs 0 to 40 to 64 with the default RainMinEmission of 100.
        ps_Rain.emissionRate = 0;
        ps_Snow.emissionRate = 0;
        // Hiding the wind zone here is done once; turning WindZoneActive on later only stops the
        // wexSet updates from being skipped and does not re-activate the object.
        if (!WindZoneActive) { egWindZone.transform.gameObject.SetActive(false); }


        ps_Rain.Stop();
        ps_Snow.Stop();
        ps_PrecipitationsMist.Stop();

        // Deactivated objects are what SetCurrentPrecipitation tests with activeInHierarchy to
        // decide when to Clear and Play a system again.
        ps_Rain.gameObject.SetActive(false);
        ps_Snow.gameObject.SetActive(false);
        ps_PrecipitationsMist.gameObject.SetActive(false);
    }





    void Update()
	{
        // First-run phase: the code waits for a usable target before committing to follow it.
        if (isFirstRunState)
        {
            if (TransformToFollow != null)
            {
                // While the target exists but is inactive in the hierarchy, this branch does
                // nothing and is retried next frame.
                if (TransformToFollow.gameObject.activeInHierarchy) { ChooseTransformCheck(); } // go forth only when target available in scene
            }
            else
            {
                // Without broadcast, the object falls back to following its own parent.
                if (!receiveBroadCast)
                {
                    // The parent is kept as the parent here, unlike ChooseTransformCheck, which
                    // detaches the object.
                    TransformToFollow = myTransform.parent.transform;
                    setEditorHelperMsg = true;// turns on contextual help inside editor.
                    isFirstRunState = false; // forces the next run run in update to stay idle again
                }
                else
                {
                    // With broadcast on, the state stays in first run; once ElementsGatorSetParent
                    // supplies a target, the branch above calls ChooseTransformCheck on the next
                    // frame.
                    setEditorHelperMsg = true;
                }
            }
        }
        else
        {
            if (RuntimePosition != RuntimePositions.fix)
            {
                // Follows the target's position only; rotation and scale of this object are left
                // as they are.
                myTransform.position = new Vector3(TransformToFollow.position.x, TransformToFollow.position.y, TransformToFollow.transform.position.z);
            }
        }

   }
    /// <summary>
    /// Resets and Moves the Elements gator gameObject using a new selected transform target.
    /// </summary>
    public void ChooseTransformCheck()
    {
        // Parenting to the target and then setting the parent to null leaves the object at the
        // scene root; Unity's parent setter keeps world position, so it does not jump.
        myTransform.parent = TransformToFollow.transform; // reset transform hierarchy
        // This is non-null whenever TransformToFollow was non-null, so the first branch is the
        // normal path.
        if (myTransform.parent != null)
        {
            isFirstRunState = false; // forces next run in update to stay idle again
            myTransform.parent = null;
            // A chosen target clears the editor help message that Update raised when no target was
            // set.
            setEditorHelperMsg = false;
        }
        else
        {
            isFirstRunState = true; // if no parents found this will retry update to set a (null) transform.parent according to the selected.

        }

    }

    private void ElementsGatorSetParent(Transform theParent)
    {
        
        // Setting only the target is enough to finish the setup: on its next frame Update sees a
        // non-null target and, if it is active, runs ChooseTransformCheck, which ends the
        // first-run phase.
        TransformToFollow = theParent;
        // Same parent-then-root step as ChooseTransformCheck; the object ends unparented in the
        // same world position.
        myTransform.parent = theParent;
        myTransform.parent = null;

    }
    
	/// <summary>
	/// Sets the current precipitation.
	/// </summary>
	/// <param name="precType">Precipitation Type(integer).</param>
	/// <param name="forecastClear">If set to <c>true</c> forecast duration is clear.</param>
    public void SetCurrentPrecipitation(int precType, bool forecastClear)
    {
        // Codes 0 to 5 are handled below; any other value does nothing. When ElementsAreActive is
        // false, a warning is logged on every call.
        if (ElementsAreActive)
        {
            // Each branch moves values by one Lerp step per call, so ramps and fades need repeated
            // calls, typically once per frame.
            if (precType == 1 || precType == 2) // LIGHT RAIN || HEAVY RAINS
            {
                // Rain turns thunder on with full, not only distant, thunders.
                if (!thunder.gameObject.activeInHierarchy)
                {
                    thunder.gameObject.SetActive(true);
                    thunder.GetComponent<EGTLSystem>().DistantThundersOnly = false;
                }
                if (ps_Snow.gameObject.activeInHierarchy) // deactivate opposite precOff
                {
                    // Snow fades 2.5 percent per call; from 150 it drops below 6 after about 128
                    // calls, then stops and hides.
                    ps_Snow.emissionRate = Mathf.Lerp(ps_Snow.emissionRate, 0f, 0.025f);
                    if (ps_Snow.emissionRate < 6)
                    {
                        ps_Snow.Stop();
                        ps_Snow.gameObject.SetActive(false);
                    }
                }
                // Clear before Play, so particles left over from an earlier run do not reappear.
                if (!ps_Rain.gameObject.activeInHierarchy)
                {
                    ps_Rain.Clear();
                    ps_Rain.gameObject.SetActive(true);
                    ps_Rain.Play();
                }
                if (precType == 1) // LIGHT
                {

                    // The ramp covers 40 percent of the gap per call and snaps once within 1 of
                    // the target; from 0 to 100 it reaches 99.4 after 10 calls and is set to 100
                    // on the 11th. From above the target it snaps straight down.
                    if (ps_Rain.emissionRate < (RainMinEmission - 1)) { ps_Rain.emissionRate = Mathf.Lerp(ps_Rain.emissionRate, RainMinEmission, 0.4f); }
                    else { ps_Rain.emissionRate = RainMinEmission; }

                    // Ps_MistPrec_Activations needs at least four entries, since codes 1 to 4
                    // index 0 to 3.
                    if (Ps_MistPrec_Activations[0])
                    {

                        // The first call only turns the mist on; the alpha adjustment starts on
                        // the next call, once the mist is active.
                        if (!ps_PrecipitationsMist.gameObject.activeInHierarchy)
                        {
                            ps_PrecipitationsMist.Clear();
                            ps_PrecipitationsMist.gameObject.SetActive(true);
                            ps_PrecipitationsMist.Play();

                        }
                        else
                        {
                            MistAlphaSet(0.4f); // mediumMist.
                        }

                        // Light rain keeps the ground mist layer off while the precipitation mist
                        // is shown.
                        if (ps_GroundMist.gameObject.activeInHierarchy) { ps_GroundMist.gameObject.SetActive(false); }
                    }
                    else
                    {
                        // When mist is disabled for this phase, it fades out over calls rather
                        // than being cut off.
                        if (ps_PrecipitationsMist.gameObject.activeInHierarchy) { DeactivatePrecipMist(); } // deactivate local

                        }
                    if (WindZoneActive) { egWindZone.wexSet = EGWindZone.WeatherSettings.LRain; }
                }
                else if (precType == 2) // HEAVY
                {

                    // Same ramp as light rain but toward RainMaxEmission, so switching from light
                    // to heavy rain climbs from the current rate instead of restarting.
                    if (ps_Rain.emissionRate < (RainMaxEmission - 1)) { ps_Rain.emissionRate = Mathf.Lerp(ps_Rain.emissionRate, RainMaxEmission, 0.4f); }
                    else { ps_Rain.emissionRate = RainMaxEmission; }

                    if (Ps_MistPrec_Activations[1])
                    {

                        if (!ps_PrecipitationsMist.gameObject.activeInHierarchy)
                        {
                            ps_PrecipitationsMist.Clear();
                            ps_PrecipitationsMist.gameObject.SetActive(true);
                            ps_PrecipitationsMist.Play();

                        }
                        else
                        {
                            MistAlphaSet(0.6f); // highMist.
                        }
                        // Heavy rain adds the ground mist layer under the precipitation mist.
                        if (!ps_GroundMist.gameObject.activeInHierarchy) { ps_GroundMist.gameObject.SetActive(true); }
                    }
                    else
                    {
                        if (ps_PrecipitationsMist.gameObject.activeInHierarchy) { DeactivatePrecipMist(); } // deactivate local

                        }
                    if (WindZoneActive) { egWindZone.wexSet = EGWindZone.WeatherSettings.HRain; }
                }
            }
            else if (precType == 3 || precType == 4) // LIGHT SNOW || HEAVY SNOW
            {
                // Snow has no thunder; an active thunder object is told to shut itself down
                // through its own AutoDeactivate.
                if (thunder.gameObject.activeInHierarchy)
                {
                    thunder.GetComponent<EGTLSystem>().DistantThundersOnly = false;
                    thunder.GetComponent<EGTLSystem>().AutoDeactivate();
                }
                if (ps_Rain.gameObject.activeInHierarchy) // deactivate opposite precOff
                {
                    // Rain fades 4 percent per call; from 150 it drops below 10 after about 67
                    // calls, then stops and hides.
                    ps_Rain.emissionRate = Mathf.Lerp(ps_Rain.emissionRate, 0f, 0.04f);
                    if (ps_Rain.emissionRate < 10)
                    {
                        ps_Rain.Stop();
                        ps_Rain.gameObject.SetActive(false);
                    }
                }
                if (!ps_Snow.gameObject.activeInHierarchy)
                {
                    ps_Snow.Clear();
                    ps_Snow.gameObject.SetActive(true);
                    ps_Snow.Play();
                }
                if (precType == 3) // LIGHT
                {

                    // Snow ramps 25 percent of the gap per call; from 0 to 100 it is within 1
                    // after 17 calls and snaps on the 18th.
                    if (ps_Snow.emissionRate < (SnowMinEmission - 1)) { ps_Snow.emissionRate = Mathf.Lerp(ps_Snow.emissionRate, SnowMinEmission, 0.25f); }
                    else { ps_Snow.emissionRate = SnowMinEmission; }

                    if (Ps_MistPrec_Activations[2])
                    {

                        if (!ps_PrecipitationsMist.gameObject.activeInHierarchy)
                        {
                            ps_PrecipitationsMist.Clear();
                            ps_PrecipitationsMist.gameObject.SetActive(true);
                            ps_PrecipitationsMist.Play();

                        }
                        else
                        {
                            // Light snow uses the same mist alpha as heavy rain.
                            MistAlphaSet(0.6f);  // highMist
                        }

                        if (!ps_GroundMist.gameObject.activeInHierarchy) { ps_GroundMist.gameObject.SetActive(true); }
                    }
                    else
                    {
                        if (ps_PrecipitationsMist.gameObject.activeInHierarchy) { DeactivatePrecipMist(); } // deactivate local

                        }

                    if (WindZoneActive) { egWindZone.wexSet = EGWindZone.WeatherSettings.LSnow; }
                }
                else if (precType == 4) // HEAVY
                {

                    // Heavy snow reuses the 25 percent ramp, aiming at SnowMaxEmission.
                    if (ps_Snow.emissionRate < (SnowMaxEmission - 1)) { ps_Snow.emissionRate = Mathf.Lerp(ps_Snow.emissionRate, SnowMaxEmission, 0.25f); }
                    else { ps_Snow.emissionRate = SnowMaxEmission; }

                    if (Ps_MistPrec_Activations[3])
                    {

                        if (!ps_PrecipitationsMist.gameObject.activeInHierarchy)
                        {
                            ps_PrecipitationsMist.Clear();
                            ps_PrecipitationsMist.gameObject.SetActive(true);
                            ps_PrecipitationsMist.Play();

                        }
                        else
                        {
                            // Heavy snow has the densest mist alpha of the four phases.
                            MistAlphaSet(0.7f); //deepMist
                        }

                        if (!ps_GroundMist.gameObject.activeInHierarchy) { ps_GroundMist.gameObject.SetActive(true); }
                    }
                    else
                    {
                        if (ps_PrecipitationsMist.gameObject.activeInHierarchy) { DeactivatePrecipMist(); }// deactivate local

                        }
                    if (WindZoneActive) { egWindZone.wexSet = EGWindZone.WeatherSettings.HSnow; }
                }


            }
            else if (precType == 5) // STORM
            {
                // Storm keeps thunder at full strength while precipitation and mist fade out.
                if (WindZoneActive) { egWindZone.wexSet = EGWindZone.WeatherSettings.Moderate; }

                if (!thunder.gameObject.activeInHierarchy)
                {
                    thunder.gameObject.SetActive(true);
                    thunder.GetComponent<EGTLSystem>().DistantThundersOnly = false;
                }
                else
                {
                    thunder.GetComponent<EGTLSystem>().DistantThundersOnly = false;
                }
                if (ps_PrecipitationsMist.gameObject.activeInHierarchy) { DeactivatePrecipMist(); } // deactivate local
                // Only one system fades per call, rain first; snow starts fading only after rain
                // is hidden.
                if (ps_Rain.gameObject.activeInHierarchy)
                {
                    // Very slow fade: at 0.6 percent per call, 150 drops below 10 after about 450
                    // calls.
                    ps_Rain.emissionRate = Mathf.Lerp(ps_Rain.emissionRate, 0f, 0.006f);
                    if (ps_Rain.emissionRate < 10)
                    {
                        ps_Rain.Stop();
                        ps_Rain.gameObject.SetActive(false);
                    }
                }
                else if (ps_Snow.gameObject.activeInHierarchy)
                {
                    // Snow fades even slower, down to a lower cut-off of 2.
                    ps_Snow.emissionRate = Mathf.Lerp(ps_Snow.emissionRate, 0f, 0.004f);
                    if (ps_Snow.emissionRate < 2)
                    {
                        ps_Snow.Stop();
                        ps_Snow.gameObject.SetActive(false);
                    }
                }

            }
            else if (precType == 0)
            {
                if (WindZoneActive) { egWindZone.wexSet = EGWindZone.WeatherSettings.Calm; }

                if (ps_PrecipitationsMist.gameObject.activeInHierarchy) { DeactivatePrecipMist(); }

                // Clear weather: a clear forecast shuts thunder down, otherwise only distant
                // thunder runs.
                if (forecastClear) // no thunders if duration is long.
                {
                    if (thunder.gameObject.activeInHierarchy)
                    {
                        thunder.GetComponent<EGTLSystem>().DistantThundersOnly = false;
                        thunder.GetComponent<EGTLSystem>().AutoDeactivate();
                    }
                }
                else // always fake a thunder.
                {
                    // An already active thunder object is left in its current mode, so
                    // distant-only is set only when it is first turned on here.
                    if (!thunder.gameObject.activeInHierarchy)
                    {

                        thunder.gameObject.SetActive(true);
                        thunder.GetComponent<EGTLSystem>().DistantThundersOnly = true;
                    }
                }
                if (ps_Rain.gameObject.activeInHierarchy)
                {

                    // At 0.4 percent per call, rain from 150 drops below 10 after about 676 calls.
                    ps_Rain.emissionRate = Mathf.Lerp(ps_Rain.emissionRate, 0f, 0.004f);
                    if (ps_Rain.emissionRate < 10)
                    {

                        ps_Rain.Stop();
                        ps_Rain.gameObject.SetActive(false);
                    }
                }
                else if (ps_Snow.gameObject.activeInHierarchy)
                {
                    // At 0.25 percent per call, snow from 150 drops below 2 after about 1725
                    // calls.
                    ps_Snow.emissionRate = Mathf.Lerp(ps_Snow.emissionRate, 0f, 0.0025f);
                    if (ps_Snow.emissionRate < 2)
                    {

                        ps_Snow.Stop();
                        ps_Snow.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("No Active ParticleSystem found!!");
        }

    }

    /// <summary>
    /// Turns the mist on only when it is inactive, and then lifts the tint alpha one small step
    /// toward 0.6 if it is below that.
    /// </summary>
    private void ActivatePrecipMist()
    {
        if (!ps_PrecipitationsMist.gameObject.activeInHierarchy)
        {
            // The color is read before activation, so the alpha step starts from whatever value
            // the last fade-out left.
            Color colorSet = ps_PrecipitationsMist.GetComponent<Renderer>().material.GetColor("_TintColor");

            ps_PrecipitationsMist.gameObject.SetActive(true);
            ps_PrecipitationsMist.Play();
            if (colorSet.a < 0.6f)
            {
                // The step scales with Time.deltaTime, so one call moves only a fraction of a
                // percent of the gap at normal frame rates.
                ps_PrecipitationsMist.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(colorSet.r, colorSet.g, colorSet.b, Mathf.Lerp(colorSet.a, 0.6f, 0.05f * Time.deltaTime)));
            }
        }

    }
    /// <summary>
    /// Nudges the mist tint alpha toward newAlpha by 0.2 times deltaTime per call; at 60 frames per
    /// second that is about 0.33 percent of the gap.
    /// </summary>
    private void MistAlphaSet(float newAlpha)
    {
        // Because the step is a fraction of the remaining gap, the value approaches newAlpha
        // gradually and this test keeps passing on later calls.
        if (ps_PrecipitationsMist.GetComponent<Renderer>().material.GetColor("_TintColor").a != newAlpha)
        {
            Color colorSet = ps_PrecipitationsMist.GetComponent<Renderer>().material.GetColor("_TintColor");
            // Accessing Renderer.material works on this renderer's own material instance, so the
            // change does not reach other objects that share the source material.
            ps_PrecipitationsMist.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(colorSet.r, colorSet.g, colorSet.b, Mathf.Lerp(colorSet.a, newAlpha, 0.2f * Time.deltaTime)));
        }
    }

    /// <summary>
    /// Fades the mist tint alpha toward zero over calls and only hides the mist once alpha falls
    /// below 0.1.
    /// </summary>
    private void DeactivatePrecipMist()
    {
        Color colorSet = ps_PrecipitationsMist.GetComponent<Renderer>().material.GetColor("_TintColor");
        if (colorSet.a >= 0.1f)
        {
            // Frame-rate scaled: 0.1 times deltaTime of the remaining alpha per call.
            ps_PrecipitationsMist.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(colorSet.r, colorSet.g, colorSet.b, Mathf.Lerp(colorSet.a, 0f, 0.1f * Time.deltaTime)));
        }
        else
        {
            // The alpha stays just under 0.1 after hiding, so a later activation starts faint and
            // MistAlphaSet raises it from there.
            ps_PrecipitationsMist.Stop();
            ps_PrecipitationsMist.gameObject.SetActive(false);
            ps_PrecipitationsMist.Clear();
        }
    }


    /// <summary>
    /// Fades whichever of rain or snow is active, rain first, by half the deltaTime fraction per
    /// call, and hides it below 10 without calling Stop.
    /// </summary>
    private void DeactivateAllElements()
    {
        if (ps_Rain.gameObject.activeInHierarchy)
        {
            ps_Rain.emissionRate = Mathf.Lerp(ps_Rain.emissionRate, 0f, 0.5f * Time.deltaTime);
            if (ps_Rain.emissionRate < 10)
            {
                ps_Rain.gameObject.SetActive(false);
            }
        }
        else if (ps_Snow.gameObject.activeInHierarchy)
        {
            ps_Snow.emissionRate = Mathf.Lerp(ps_Snow.emissionRate, 0f, 0.5f * Time.deltaTime);
            if (ps_Snow.emissionRate < 10)
            {
                ps_Snow.gameObject.SetActive(false);
            }
        }
        else { Debug.LogWarning("No Active ParticleSystem found!!"); }
    }

    /// <summary>
    /// Sets the shaders normal map roughness value.
    /// </summary>
    /// <param name="normalValue">Roughness value too add at the main normal texture.</param>
    public void AdjustNormalMap(float normalValue)
    {
       // Only active systems are updated, and only if their material exposes _AddNormalMap; a
       // system activated later keeps its old value until this runs again.
       if (ps_Rain.gameObject.activeInHierarchy) {
            if (ps_Rain.GetComponent<Renderer>().material.HasProperty("_AddNormalMap"))
            {
                ps_Rain.GetComponent<Renderer>().material.SetFloat("_AddNormalMap", normalValue);
            }
            
        }
       if (ps_Snow.gameObject.activeInHierarchy) {
            if (ps_Snow.GetComponent<Renderer>().material.HasProperty("_AddNormalMap"))
            {
                ps_Snow.GetComponent<Renderer>().material.SetFloat("_AddNormalMap", normalValue);
            }
       	}
    }



    void OnDisable()
    {
	
		// Removing the handler here balances the subscription in OnEnable.
		EGEventsManager.OnElementsGatorSet -= ElementsGatorSetParent;
    }
    /// <summary>
    /// Runs only as a coroutine: after waiting delay seconds it activates a child by name picked by
    /// ChooseMethod; values 0 to 2 all pick PS_Rain and any value outside 0 to 4 does nothing.
    /// </summary>
    IEnumerator ActivateDelayed(float delay, int ChooseMethod)
    {
        yield return new WaitForSeconds(delay);

        switch (ChooseMethod)
        {
            case 0:
                myTransform.FindChild("PS_Rain").gameObject.SetActive(true);
                break;
            case 1:
                myTransform.FindChild("PS_Rain").gameObject.SetActive(true);
                break;
            case 2:
                myTransform.FindChild("PS_Rain").gameObject.SetActive(true);
                break;
            case 3:
                myTransform.FindChild("Fluffy_Snow").gameObject.SetActive(true);
                break;
            case 4:
                myTransform.FindChild("Fast_Snow").gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Coroutine counterpart that hides named children after delay seconds; ChooseMethod 0 hides
    /// every listed child, while 1 to 4 hide one each.
    /// </summary>
    IEnumerator DeActivateDelayed(float delay, int ChooseMethod)
    {
        yield return new WaitForSeconds(delay);
        switch (ChooseMethod)
        {
            case 0:
                myTransform.FindChild("PS_Rain").gameObject.SetActive(false);
                myTransform.FindChild("PS_Rain").gameObject.SetActive(false);
                myTransform.FindChild("Fluffy_Snow").gameObject.SetActive(false);
                myTransform.FindChild("Fast_Snow").gameObject.SetActive(false);
                break;
            case 1:
                myTransform.FindChild("PS_Rain").gameObject.SetActive(false);
                break;
            case 2:
                myTransform.FindChild("PS_Rain").gameObject.SetActive(false);
                break;
            case 3:
                myTransform.FindChild("Fluffy_Snow").gameObject.SetActive(false);
                break;
            case 4:
                myTransform.FindChild("Fast_Snow").gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }


}
