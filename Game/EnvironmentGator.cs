/*
 * Drives a looping day-night cycle. A seconds counter fed by Time.deltaTime becomes an in-game
 * clock, a weekday, a time-of-day phase and several 0-1 ramps, and those ramps sample gradients
 * and curves that set the skybox material, fog, ambient light and the satellites' lights. Awake
 * sizes the world and pushes inspector weather and season into the sibling AtmosGator. Start turns
 * fractional phase boundaries into seconds and calls SetEnvStartSettings to place everything at
 * the start hour, and Update then advances and eases each system. TimeHookUp zeroes the shared
 * clocks and ramps and re-runs that start path at HookTimeAt.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using System;

[System.Serializable]
public class EnvironmentGator : MonoBehaviour
{

    public static string VersionNumber = "1.0.3.2";
    public static string AssetFolder = "EnvironmentGator";
    public static bool UseCustomEditor = true;



    #region ENUMS


    
    /// <summary>
    /// Declared in week order from Sunday, so TimeGenerator can advance the day by adding one to
    /// its integer value and wrap Saturday back to Sunday.
    /// </summary>
    public enum Days
    {
        Sunday,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday
    }

    /// <summary>
    /// SingleDay makes a timed event fire only when Today matches the configured day; EveryDay
    /// fires it once per in-game day.
    /// </summary>
    public enum TEVRepeatModes
    {
        SingleDay,EveryDay
    }

    /// <summary>
    /// ToD picks Idle only when the seconds counter falls outside every phase range. It picks the
    /// other values from SunRise, MidMorningStart, the noon time, SunSet and EveningStart.
    /// </summary>
    public enum TimeOfDay
    {
        Idle,SunRise,Morning,AfterNoon,SunSet,Evening,Night
    }

    /// <summary>
    /// Enabled makes SetUpComponents take the start hour, season and weather from a
    /// SceneLoadManager in the scene, and makes OnDestroy hand them back to it.
    /// </summary>
    public enum OnSceneLoadOptions
    {
        Enabled,Disabled
    }

    /// <summary>
    /// SetupEnvLighting maps Custom, Color, Skybox and Trilight to Unity's AmbientMode Custom,
    /// Flat, Skybox and Trilight.
    /// </summary>
    public enum AmbientLightModes
    {
        Custom,// this sets to replicate EG funcitonalities between 3.5 and 4.1.5
        Color, //This replicate 3.5 behaviour,wich I found appropriate for mobiles,PPs should changed of factor,too fx.
        Skybox, // You should stick to Exposures 1 (HDR) or 2-8 on mobiles.
        Trilight //This should be great on PCs,as it give a little more variation to normal mapped objects.Quite expensive though and can cause overlighting.
    }


    /// <summary>
    /// Chooses where SetFog and AdjustFog get the fog color. FixColor matches neither branch there,
    /// so the fog color is left as it is.
    /// </summary>
    public enum FogColorModes
    {
        GrabFromCubeMap,
        GrabFromGradient,
        FixColor
    }

  
    /// <summary>
    /// SetUpComponents maps Exp to FogMode.Exponential and Linear to FogMode.Linear.
    /// </summary>
    [HideInInspector]public enum FogTypes
    {
        Linear,Exp
    }
    /// <summary>
    /// With EGFog, AdjustFog recomputes the fog target from weather and curves each frame. With
    /// Free it only eases exponential density toward whatever fogDensityValue already holds.
    /// </summary>
    public enum FogDynamics
    {
        EGFog, Free
    }

  

    /// <summary>
    /// Procedural drives the procedural skybox shader properties. The Blend modes ease the
    /// material's _Blend, plus _BlendC for three cubemaps. The Static modes only get exposure and
    /// rotation.
    /// </summary>
    public enum SkyBoxModes{Blend2CubeMaps,Blend3CubeMaps,Blend6x6,Procedural,StaticCubeMap,Static6x6}

    /// <summary>
    /// TheGDome switches the child DomeGator's surrounding clouds on in SetUpComponents; None
    /// switches them off.
    /// </summary>
    public enum SurroundingsClouds
    {
    TheGDome,None
    }

    

    /// <summary>
    /// Dev enables warnings, the GUI and god-mode input. Build switches the GUI and god mode off in
    /// SetUpComponents. DemoMode overrides both.
    /// </summary>
    public enum EGStates
    {
        Dev,
        Build
    }


    #endregion


  
   
   
   
    #region CONSTANTS TIME
    /// <summary>
    /// Durations in seconds. MONTH is 28 days (28 × 86400), and DEGREES_PER_SECOND is 360 divided
    /// by DAY.
    /// </summary>
    const float SECOND = 1f;
    const float  MINUTE= 60f;
    const float HOUR = 3600f;
    const float DAY = 86400f;
    const float WEEK = 604800f;
    const float MONTH = 2.4192E6f;
    const float DEGREES_PER_SECOND= 0.004166667f;
   #endregion

   #region PUBLIC INSPECTOR VARIABLES

    public string PresetName;

    #region  GENERAL SETTINGS
    /// <summary>
    /// Cached transform, set in Awake before any method that reads it.
    /// </summary>
    private Transform myTransform;
    public bool DarkSkin=true;
    public bool DemoMode = false;
    public EGStates EGState;
    public bool GodModeOn = true;
    public bool EnvGatIsReady = true;
    public bool EventsManagerOn = true;

    // Timed Events
    public Vector2 TEV_1_hh_mins;
    /// <summary>
    /// x holds the hour and y the minute. EGEMUpdate fires the event when the floored clock hour
    /// equals x and the minute counter has reached y.
    /// </summary>
    public Vector2 TEV_2_hh_mins;
    public bool TEV_1_IsActive;
    /// <summary>
    /// Latches that stop an event from firing more than once per in-game day. ResetTimedEventsBools
    /// clears them at each day rollover and in Start.
    /// </summary>
    private bool tev_1_isCalled;
    public bool TEV_2_IsActive;
    private bool tev_2_isCalled;
    public TEVRepeatModes TEV_1_repm = TEVRepeatModes.EveryDay;
    public TEVRepeatModes TEV_2_repm = TEVRepeatModes.EveryDay;
    public Days TEV_1_Day = Days.Sunday;
    public Days TEV_2_Day = Days.Sunday;
   

    // Geo
    public string GameWorldName = string.Empty;
    /// <summary>
    /// Pivot that a non-revolving sun orbits. SetUpGeo finds it as the SOP child of the world and
    /// raises it by the seasonal offset.
    /// </summary>
    private Transform sunPivot;
    private InitPlanet worldScript;
    /// <summary>
    /// Sampled with the day ramp to give the skybox _Exposure. An overcast reduction of up to
    /// HDROvcAtt is subtracted from it in weather that is neither clear nor partly cloudy.
    /// </summary>
    public AnimationCurve HDRCurve;
    public float HDROvcAtt = 0.1f;
    /// <summary>
    /// Overcast exposure reduction actually applied. SkyBoxHdr eases it between 0 and HDROvcAtt, so
    /// a weather change does not make the exposure jump.
    /// </summary>
    private float finalHDROvcAtt = 0f;
    public AnimationCurve AtmosThickness;
    /// <summary>
    /// SetUpGeo raises anything below 100 to 100 and uses it as the world object's uniform scale.
    /// </summary>
    public float WorldRadius = 1f;
    public float SkyScale= 1.025f;
    /// <summary>
    /// Step and 0-1 day ramp that SkyBoxHdr uses to sample HDRCurve and AtmosThickness.
    /// </summary>
    private float scatteringCurveRampSteps;
    private float scatteringCurveRampModifier;
    public float WorldPositionOffset;
    /// <summary>
    /// Height of the sky shell above the ground. SetUpGeo computes it, and it is passed to
    /// satellites when they are reset to their midnight position.
    /// </summary>
    public float DistanceGroundAtmos;

    /// EG PRO Params
    public float[] SkyBoxHdrSpeeds;
    /// <summary>
    /// Per-second lerp factor for exposure and atmosphere thickness. Awake sets it to the last
    /// entry of SkyBoxHdrSpeeds, which is 1.
    /// </summary>
    private float skyBoxHdrAppliedSpeed;
   
    // Environment variables
    public bool CameraFadeOn = true;
    public OnSceneLoadOptions SceneLoadOption = OnSceneLoadOptions.Disabled;

    // Cycle
    public float DayCycleInMinutes= 1f;
    /// <summary>
    /// Seasonal shift of sunrise and sunset in game hours. Divided by 100 it becomes shcInCents,
    /// the day fraction 0.02 that SetCycleFixes adds or subtracts.
    /// </summary>
    private float _seasonalHourCorrection=2f;
    // Sun/Moon orbital param
    private float sunPivotToSeason;
    /// <summary>
    /// Added to the season's pivot offset before the clamp, so it shifts the sun's path on top of
    /// the season.
    /// </summary>
    public float SunArc;


    
    /// <summary>
    /// If the list is left empty, SetUpComponents adds Camera.main. Only the first entry gets the
    /// CameraFade component.
    /// </summary>
    public List<Camera> Cameras;//Camera pointing  this GameObject
    
   
    

  
   #endregion

    #region TIME

    /// <summary>
    /// Current phase from ToD. _last_tod holds the phase from before the latest ToD call, so a
    /// change can be detected.
    /// </summary>
    public TimeOfDay _tod;
    public TimeOfDay _last_tod;
    /// <summary>
    /// Text exposed through _TimeMultiplier: "4" or "8" while time is sped up with the right mouse
    /// button, null at normal speed.
    /// </summary>
    private string _timeMultiplier = null;
    private bool timeIsAccelerated = false;

    // Seasonal Hour Correction
    private float shcInSeconds;
    /// <summary>
    /// shcInSeconds is the two-hour correction expressed in cycle seconds (5 s for a one-minute
    /// cycle). shcInCents is the same correction as a day fraction (0.02).
    /// </summary>
    private float shcInCents;
    private float shcInSecApplied;
    private float shcInCentApplied;
    private float shcResetTimer;
    private float shcResetTime;
    #endregion


    #region LIGHT VARIABLES


    #region DIRLIGHTS
    // Directional Light
    public float DirLightsSpeed = 0.5f;
    /// <summary>
    /// Game hours that pass per second of the cycle: 24 / _dayCycleInSeconds, which is 0.4 for a
    /// one-minute cycle.
    /// </summary>
    private float inGameClockHourTick;
    //In Game Clock
    private float _inGameClockHour;
    /// <summary>
    /// Game minutes per cycle second, 60 times the hour tick; 24 for a one-minute cycle.
    /// </summary>
    private float _inGameClockMinutesTick;
    /// <summary>
    /// TimeGenerator wraps this minute counter at 60 separately from the hour counter.
    /// </summary>
    private float _inGameClockMinutes;
    // Day In Cents
    private float _dayInPercentage;
    // Day counter
    private int _daysCount = 0;
    /// <summary>
    /// Weekday that TimeGenerator advances each time the hour counter passes 24.
    /// </summary>
    public Days Today;
    /// <summary>
    /// Length of one full day in real seconds, DayCycleInMinutes × 60. Every ramp step is its
    /// reciprocal.
    /// </summary>
    private float _dayCycleInSeconds;
   
    /// <summary>
    /// Seconds elapsed in the current cycle, kept within one cycle length. Every phase boundary is
    /// compared against it.
    /// </summary>
    private float _timeOfDay;
    /// <summary>
    /// Half the cycle in seconds; ToD uses it as the boundary between Morning and AfterNoon.
    /// </summary>
    private float noonTime;
    
    /// <summary>
    /// Phase durations in seconds, worked out in Start from the boundaries. Only the sunrise and
    /// sunset ones are exposed through properties.
    /// </summary>
    private float sunRiseLenght;
    private float morningLenght;
    private float afterNoonLenght;
    private float sunSetLenght;
    private float eveningLenght;


   
    /// <summary>
    /// Each Freeze flag makes Update skip its per-frame adjustment. The start path in
    /// SetEnvStartSettings still runs.
    /// </summary>
    public bool FreezeSatellites=false;
    public bool FreezeSkyGradient = false;
    public bool FreezeGlobalIllumination = false;
    public bool FreezeSkyBox = false;
    public bool FreezeCloudsGradient = false;
    public bool FreezeFog = false;
    public bool FreezeSkyBoxHdr = false;
    
    
   
    /// <summary>
    /// Start hour in game hours. SetEnvStartSettings clamps anything above 24.
    /// </summary>
    [HideInInspector]
    public float _startAt;
    /// <summary>
    /// Game hour that TimeHookUp jumps to.
    /// </summary>
    public float HookTimeAt;
    /// <summary>
    /// Entered as fractions of the day. Start and SetCycleFixes multiply them by
    /// _dayCycleInSeconds, so at runtime they hold seconds into the cycle.
    /// </summary>
    public float SunRise;
    public float SunSet;
    public float EveningStart;
    public float MidMorningStart;
  
#region satellites
    /// <summary>
    /// Per-second increment of TimeRampModifierUniversal, the reciprocal of the cycle length.
    /// </summary>
    private float timeRampStepsUniversal;
    /// <summary>
    /// Day position from 0 to 1, wrapped at 1. The skybox blend curves are sampled with it.
    /// </summary>
    public float TimeRampModifierUniversal;
    /// <summary>
    /// Parallel to _satScripts: index i in both arrays refers to the same object.
    /// </summary>
    public Transform[] Satellites;
    private Satellite[] _satScripts;
    private float _sunDegreeRotation;
    private float _moonDegreeRotation;
    public Gradient DirLightsGradient;
    public Color DirLightColor_Output;
    public Color MoonLightColor;
    public AnimationCurve SunLightCurve;
    public AnimationCurve SatLightCurve;
    /// <summary>
    /// Subtracted from both light curves before they are clamped at 0, so it dims the sun and moon
    /// by a fixed amount.
    /// </summary>
    public float DirLightsCurrentDim;
    /// <summary>
    /// Day ramp shared by the directional light gradient and both light curves.
    /// </summary>
    private float sunLightGCRampModifier;
    private float sunLightGCRampSteps;
    /// <summary>
    /// Velocity state carried between SmoothDamp calls. ToD zeroes the sun and moon velocities when
    /// the phase falls to Idle.
    /// </summary>
    private float sunLightIntensityRefSpeed;
    private float satlLightIntensityRefSpeed;
    private float sunFlareIntensityRefSpeed;
#endregion
    /// <summary>
    /// Lens flare brightness for clear weather, partly cloudy weather and any other weather.
    /// </summary>
    public float FlareIntensityMax = 1f;
    public float FlareIntensityMid = 0.5f;
    public float FlareIntensityMin = 0.1f;
    /// <summary>
    /// SmoothDamp time for the flare brightness.
    /// </summary>
    public float FlareInOutTime= 0.05f;
   
    #endregion

#region GLOBAL ILLUMINATION

    /// <summary>
    /// Ambient intensity over the day ramp, written only when AmbLightDynIntensity is set.
    /// </summary>
    public AnimationCurve AmbLightSkyIntCurve;
    public bool AmbLightUseGradient = true;
    public bool AmbLightDynIntensity = true;
    
    public AmbientLightModes AmbientLightMode = AmbientLightModes.Skybox;
    
    /// <summary>
    /// SmoothDamp time for ambient color and intensity.
    /// </summary>
    public float AmbientLightSpeed = 1f;
    /// <summary>
    /// Percentage taken off ambient color and intensity in poor weather, so 50 halves them. The
    /// clouds-shadow cycle in AdjustLighting moves it between 0 and 100.
    /// </summary>
    public float AmbLightAttenuator = 50f;
    private float ambLightIntensityNow;
    private float ambLightRefSpeedIntensity;
    public bool AmbLightCloudsShadows = true;
    /// <summary>
    /// Seconds into the current clouds-shadow cycle. It resets after twice
    /// AmbLightCloudsShadowsTime.
    /// </summary>
    public float AmbLightCloudsShadowsTimer;
    public float AmbLightCloudsShadowsTime = 20f;
    /// <summary>
    /// Percentage points per second by which the attenuator rises or falls during that cycle.
    /// </summary>
    public float AmbLightCloudsSpeed = 12f;
    public Gradient SkyGradient;
    public Gradient EquatorGradient;
    public Gradient GroundGradient;
    /// <summary>
    /// Equator gradient sample for the current frame, after weather attenuation.
    /// </summary>
    private Color EquatorGradientColNow;

    /// <summary>
    /// Smoothed ambient color that is written back to RenderSettings.
    /// </summary>
    private Color finalEquatorColor;
   

   
    /// <summary>
    /// Day ramp that samples EquatorGradient and AmbLightSkyIntCurve.
    /// </summary>
    private float ambLightRampModifier;
    private float ambLightGradientRampSteps;

     
    /// <summary>
    /// SmoothDamp velocities for the ambient color channels.
    /// </summary>
    private float ambLightRefSpeedRed;
    private float ambLightRefSpeedGreen;
    private float ambLightRefSpeedBlue;
  
#endregion

    #region SKYBOX-GRADIENTS-FOGS

    public Material[] SkyBoxMaterials;
    /// <summary>
    /// Sampled with TimeRampModifierUniversal to give the _Blend shader value.
    /// </summary>
    public AnimationCurve SkyboxBlendAB;
    public AnimationCurve SkyboxBlendC;
    /// <summary>
    /// When set, _BlendC comes from BlendCClear, BlendCPartlyC or BlendCOvc according to the
    /// current weather, instead of from SkyboxBlendC.
    /// </summary>
    public bool BlendCbyWeather;
    public float BlendCClear = 0.8f;
    public float BlendCOvc = 0.8f;
    public float BlendCPartlyC = 0.5f;
    public float MorningSkyBoxBlendMod;
    public float EveningSkyBoxBlendMod;
    /// <summary>
    /// Per-second change of skyBoxBlendValue in MegaSwitchThing.
    /// </summary>
    public float SkyBoxOvcMixSpd = 0.05f;
    public bool SkyBoxIsBlending;
    private float skyBoxBlendValue = 0.5f;
    private float skyBoxBlendCValue = 0.5f;
    
    /// <summary>
    /// Rotation only runs in the non-reset path of SkyBoxHdr, and that path clears this flag in
    /// Procedural mode.
    /// </summary>
    public  bool RotateSkyBox;
    /// <summary>
    /// _Rotation value written on reset when RotateSkyBox is set.
    /// </summary>
    public float StartRotation;
    /// <summary>
    /// Amount added to the material's _Rotation each second.
    /// </summary>
    public float SBRotSpeed =0.2f;
    public SkyBoxModes SkyBoxMode = SkyBoxModes.Procedural;
    public Gradient SkyBoxGradient;
    /// <summary>
    /// Percentage removed from each sky tint channel in weather that is neither clear nor partly
    /// cloudy; 10 turns 0.8 into 0.72.
    /// </summary>
    public float SkyGradientDesaturate = 10f;
    /// <summary>
    /// When false, SetUpComponents turns RenderSettings.fog off, and both fog methods then do
    /// nothing.
    /// </summary>
    [HideInInspector]
    public bool UseFog = true;
    public FogColorModes FogColorMode = FogColorModes.FixColor;
    /// <summary>
    /// SmoothDamp time for fog density and linear fog distances.
    /// </summary>
    public float fogSpeedModifier = 0.5f;
    /// <summary>
    /// When set, exponential density comes from FogClearDensity or FogOvercastDensity. Otherwise it
    /// comes from the fixed base and overcast densities.
    /// </summary>
    public bool ExpFogUsesCurves = true;
    /// <summary>
    /// With fixed densities, makes fully clear weather fog-free while partly cloudy weather keeps
    /// BaseExpFogDensity.
    /// </summary>
    public bool ExpFogFullClear = true;
    public float BaseExpFogDensity = 0.0006f;
    public float OvcExpFogDensity = 0.0009f;
    [HideInInspector]
    public Gradient FogGradient;
    public FogTypes FogType;
    public FogDynamics fogDyn;
    private Color skyGradientColNow;
    /// <summary>
    /// SmoothDamp time for the sky tint.
    /// </summary>
    public float SkyGradientDesaturateSpeed= 1f;
    /// <summary>
    /// Day ramp that samples SkyBoxGradient.
    /// </summary>
    private float skyGradientRampModifier;
    private float skyGradientRampSteps;
    /// <summary>
    /// SmoothDamp velocities for the sky tint channels, shared by the _Tint and _SkyTint paths.
    /// </summary>
    private float skyBoxRefSpeedRed;
    private float skyBoxRefSpeedGreen;
    private float skyBoxREfSpeedBlue;
    /// <summary>
    /// _SunSize targets that Proc_SunSize chooses for the day, night, sunrise and sunset windows.
    /// </summary>
    public float ProcSunSize_Day = 0.5f;
    public float ProcSunSize_Night = 0.25f;
    public float ProcSunSize_SunRise = 0.6f;
    public float ProcSunSize_SunSet = 0.68f;
    public bool previewSkyGradMods=false;
    /// <summary>
    /// Created and initialized by InitCMColorGrabber. It is initialized only for the static modes
    /// and the cubemap blend modes.
    /// </summary>
    private CubeMapColorGrabber cubeMapColorGrabber;

    private Color fogFinalColor = Color.black;
    public float FogColorSpeed = 1f;
    /// <summary>
    /// Percentage removed from the gradient fog color in weather that is neither clear nor partly
    /// cloudy.
    /// </summary>
    public float FogDesaturate= 50f;
    /// <summary>
    /// Day ramp that samples the fog gradient and every fog curve.
    /// </summary>
    private float fogGradientRampModifier;
    private float fogGradientRampSteps;
    /// <summary>
    /// SmoothDamp velocities for fog distances and density. The Free density path reuses
    /// fogLinEndRefSpeed.
    /// </summary>
    private float fogLinEndRefSpeed;
    private float fogLinStartRefSpeed;
    private float fogExpRefSpeed;
    /// <summary>
    /// Target exponential density. AdjustFog computes it in EGFog mode; in Free mode, whatever it
    /// holds is the target.
    /// </summary>
    public float fogDensityValue;
    private Color fogGradientColNow;
    private float fogRefSpeedRed;
    private float fogRefSpeedGreen;
    private float fogRefSpeedBlue;
    public AnimationCurve FogClearDensity;
    public AnimationCurve FogOvercastDensity;
    /// <summary>
    /// Linear fog targets last computed by AdjustFog.
    /// </summary>
    [HideInInspector]
    public float FogLinStartValue;
    [HideInInspector]
    public float FogLinEndValue;
   
   
    /// <summary>
    /// Linear fog start and end distances over the fog ramp, one pair for clear or partly cloudy
    /// weather and one pair for other weather.
    /// </summary>
    public AnimationCurve LFogStartClear;
    public AnimationCurve LFogEndClear;
    public AnimationCurve LFogStartOvc;
    public AnimationCurve LFogEndOvc;
   #endregion



    #region  ACCESS EXTERNAL COMPONENTS

    /// <summary>
    /// Sibling weather component fetched in Awake. Weather checks, the season and skybox blend
    /// choices all read from it.
    /// </summary>
    public AtmosGator AccessAtmosGatorScript;

    /// <summary>
    /// Inspector weather, season, engine type and variability. They are pushed into AtmosGator when
    /// no SceneLoadManager supplies them.
    /// </summary>
    public AtmosGator.WeatherStatuses weatherAtStart;
    public AtmosGator.WeatherStatuses forecastWeather;
    public AtmosGator.Seasons currentSeason;
    public AtmosGator.WeatherEngineTypes wexType;
    public AtmosGator.WexChangeProbabilities Variability;
    
    public SurroundingsClouds SrdCloudsMode;
    private DomeGator accessGDomeScript;
    /// <summary>
    /// Copied into the child DomeGator in SetUpComponents.
    /// </summary>
    public float GDomeScale = 11f;
    public float GDomeColliderRadius = 600f;
    public DomeGator.GDomeQualityModes GDomeQualityMode = DomeGator.GDomeQualityModes.High;
    public Gradient GDomeGradient;
    public bool GenerateDomeTop = true;

    /// GSPHERES
    public bool ActivateStarfieldGS;
    /// <summary>
    /// Turns the StarsGator child on and passes StarfieldIN and StarfieldOUT to it as fade times.
    /// </summary>
    public bool StarsGatorOn;
    /// <summary>
    /// KGScanAndPerform shifts these values in summer and winter.
    /// </summary>
    public int StarfieldIN = 25;
    public int StarfieldOUT = 75;
    public float StarfieldGSAlphaMin = 0f;
    public float StarfieldGSAlphaMax = 1f;
    public float StarfieldGSAlphaSpeed = 50f;
	
    public Material StarfieldGSMat;
    public Material DomeTopMat;

    public Vector3 DomeTopAlphas = new Vector3(0f, 0f, 0f);
    public float DomeTopFineScale;
    public bool DomeTopHasRotation;
    public float DomeTopRotSpeed;
    public Vector3 DomeTopPosition;
    /// <summary>
    /// Passed to GSpheresGator.Initialize in Start.
    /// </summary>
    [HideInInspector]
    public int GSLayers = 0;
    public Material[] GSpheresMaterials;
     public Vector3[] GSpheresAlphas;
    public Vector2[] GSpheresInOutTimes;
    
    public Vector3[] GSpheresRotations;
    public float[] GSpheresAlphaSpeeds;
     public string[] GSpheresIDs;
    public bool[] GSpheresActivateByTime;
    public bool[] GSEnableDisable;
    public  bool[] GSHasRotation;
    public float[] GSRotSpeeds;
    public  float[] GSFineScales;
    public  bool[] GSUseFixColor;
    public  Color[] GSFixColors;
    public  bool[] GSMeshType;

    public bool[] GSHasTL;
    public Vector2[] GSTLValues;
    public Vector2[] GSPerlinValues;
    public Vector4[] GSBrightness;
    public  Gradient GSGradientOne;
	
	#endregion
	#region KEYS GATOR
    /// <summary>
    /// Shows or hides the EGLandScape child.
    /// </summary>
    public bool LandScape;
    /// <summary>
    /// Per-slot switches for KGScanAndPerform. Gradient slots 0-4 are fog, sky, GSGradientOne,
    /// equator and directional lights, and slot 6 follows AtmosGator's KGGInternal. Curve slots 0-3
    /// are HDR and atmosphere, fog, sun light and moon light.
    /// </summary>
    public bool[] KGActiveGradients;
    public bool[] KGActiveCurves;
    public bool SkyUseGradients = true;
    public bool InEditorSetUpDone = false;
	#endregion
	
	#region AMBIENCE AUDIO GATOR
	
	/// <summary>
	/// Update enables or disables the AmbienceAudioGator component from this flag every frame.
	/// </summary>
	public bool UseAmbienceAudioGator;
	
	#endregion

    #region GUI
    public bool EnableGui = false;
    public bool FpsHudOn = false;
    /// <summary>
    /// Sibling AmbienceAudioGator fetched in Awake. Its weather mixer snapshot is reset at start,
    /// on weather change and on hook-up.
    /// </summary>
    private AmbienceAudioGator accessAAG;
   
    #endregion

    #region EG PRO

    /// <summary>
    /// When set, SetUpComponents adds EGPro_Features if it is missing and keeps a reference to it.
    /// </summary>
    public bool EGProFeatsAvail;
    private EGPro_Features accessEGProFeats;
    public bool EGProEnabled;
    
    /// <summary>
    /// Slot 0 gates the shafts initialization at the end of TimeHookUp.
    /// </summary>
    public bool[] EGProModulesState;

    
    public AnimationCurve ShaftsIntensityCurve;
    public bool ShaftColorFromDirLight = true;
    public bool ShaftIntenUseCurve = true;
	public float ShaftsOvctBoost = 1f;
    public Color SunThreshold_Clear;
    public Color SunThreshold_Ovc;
    #endregion

    #region WEATHER CHANGE STATE
    /// <summary>
    /// Update clears both sky-related flags every frame, whatever the skybox mode. StartWCS refuses
    /// to start a weather change while either flag is set.
    /// </summary>
    private bool isChangingWeatherForSky;
    private bool isChangingWeatherForSkyBoxBlend;
    private bool isChangingWeatherForDirLight;
    #endregion



    #endregion
    #endregion


    #region ON AWAKE
    /// <summary>
    /// Subscribes before Start so that weather changes reach WeatherIsChanged; OnDisable removes
    /// the handler.
    /// </summary>
    void OnEnable()
    {
        EGEventsManager.OnWexChanged += WeatherIsChanged;
    }
    /// <summary>
    /// The setup order matters. The season pivot offset must exist before SetUpGeo places the sun
    /// pivot, and the Geo child is renamed to GameWorldName before SetUpGeo looks it up under that
    /// name.
    /// </summary>
    void Awake()
   
    {
        EnvGatIsReady = true;

        if (gameObject.tag != "EnvGat")
            gameObject.tag = "EnvGat";
        
        myTransform = transform;
        // Later calls use these components directly, so both must be on this object.
        AccessAtmosGatorScript = transform.GetComponent<AtmosGator>();
        accessAAG = transform.GetComponent<AmbienceAudioGator>();

        SetOrbitalParameters();
       
        myTransform.FindChild("Geo").name = GameWorldName;
        SetUpGeo();
        SetUpComponents();
       
        // Starts at normal speed. fixedDeltaTime is scaled with timeScale, so the number of
        // physics steps per real second stays the same when TimeGenerator speeds time up.
        Time.timeScale = 1;
        _timeMultiplier = null;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;

        // Replaces any inspector values. Index 4 (value 1) is the applied speed, so the exposure
        // lerp closes deltaTime of the gap each frame.
        SkyBoxHdrSpeeds=new float[]{0.025f, 0.05f, 0.1f, 0.5f, 1f };
        skyBoxHdrAppliedSpeed = SkyBoxHdrSpeeds[4];
    }
    #endregion
    #region  START

  

    // Use this for initialization
    void Start()
    {

        // With DayCycleInMinutes at 1 this is 60 s. Everything below is derived from it, so it
        // must be set first.
        _dayCycleInSeconds = DayCycleInMinutes * MINUTE;

    

        // Every non-static mode, Procedural included, starts with _Blend at 0. For the blending
        // modes, SetEnvStartSettings then sets the real blend for the start hour.
        if (SkyBoxMode != SkyBoxModes.StaticCubeMap && SkyBoxMode != SkyBoxModes.Static6x6)

            RenderSettings.skybox.SetFloat("_Blend", 0f);
        
        // Builds _satScripts parallel to Satellites and adds a Satellite component wherever one is
        // missing.
        _satScripts = new Satellite[Satellites.Length];
        for (int i = 0; i < Satellites.Length; i++)
        {
            Satellite sat = Satellites[i].GetComponent<Satellite>();
            if (sat == null)
            {
                if (EGState == EGStates.Dev)
                    Debug.LogWarning("Sun Component not found!Adding it.");

                Satellites[i].gameObject.AddComponent<Satellite>();
                sat = Satellites[i].GetComponent<Satellite>();
            }

            // The sun and moon start from their midnight position because the init rotation in
            // CelestialBodiesRotation applies the full angle for the elapsed time.
            if (sat.cType == Satellite.CelestialTypes.TheSun || sat.cType == Satellite.CelestialTypes.TheMoon)
                sat.ResetToMidnightPos(WorldRadius, DistanceGroundAtmos);
            
            _satScripts[i] = sat;
        }

        

        // Night is the phase at time 0, so ToD reports a change at start only if the start hour
        // lies in another phase.
        _timeOfDay = 0f;
        _tod = TimeOfDay.Night;
        
        // Degrees per second for one full turn per cycle; 6 for a 60 s cycle.
        _sunDegreeRotation = 360.00003f / _dayCycleInSeconds;
        // Extra moon drift of one turn per 27 cycles, about 0.22 degrees per second for a 60 s
        // cycle.
        _moonDegreeRotation = (360f / (27f*_dayCycleInSeconds));
        
        // PROCESS TIMERS
        SunRise *= _dayCycleInSeconds;
        // The boundaries become seconds here: with a 60 s cycle, an equinox SunRise of 0.22 gives
        // 13.2 s. SetCycleFixes recomputes them from the season in SetEnvStartSettings and every
        // frame after that.
        SunSet *= _dayCycleInSeconds;
        EveningStart *= _dayCycleInSeconds;
        MidMorningStart *= _dayCycleInSeconds;
       
        noonTime = _dayCycleInSeconds / 2;
       
        // Durations from the boundaries as they stand here. Equinox values with a 60 s cycle give
        // 4.8 s for sunrise and 3 s for sunset.
        sunRiseLenght = MidMorningStart - SunRise;
        morningLenght = noonTime - SunRise;
        afterNoonLenght = SunSet - noonTime;
        sunSetLenght = EveningStart - SunSet;
        eveningLenght = _dayCycleInSeconds - EveningStart;
        
        // 0.4 game hours per second for a 60 s cycle, which is 24 game minutes per second.
        inGameClockHourTick = 24f / _dayCycleInSeconds;
        _inGameClockHour = 0f;
        _inGameClockMinutesTick = inGameClockHourTick * MINUTE;
        _inGameClockMinutes = 0f;


        // Clears the once-per-day latches so the timed events can fire on the first day.
        if (TEV_1_IsActive || TEV_2_IsActive)
            ResetTimedEventsBools();

        // For a 60 s cycle: 2 hours / 0.4 = 5 s, and 2 / 100 = 0.02 of the day.
        shcInSeconds = _seasonalHourCorrection / inGameClockHourTick;
        shcInCents =  _seasonalHourCorrection / 100f;
        
        // Six game hours expressed in cycle seconds; 15 s for a 60 s cycle.
        shcResetTime = 6f / inGameClockHourTick;
       


        // don't change this distribution
        timeRampStepsUniversal = 1f / _dayCycleInSeconds;
        skyGradientRampSteps = 1f / _dayCycleInSeconds;
        sunLightGCRampSteps = 1f / _dayCycleInSeconds;
        ambLightGradientRampSteps = 1f / _dayCycleInSeconds;
        fogGradientRampSteps = 1f / _dayCycleInSeconds;
	
	
		// Only summer and winter shift gradient and curve keys. This must come after the
		// shcInCents assignment above, because that value is the size of the shift.
		if (currentSeason != AtmosGator.Seasons.Autumn && currentSeason != AtmosGator.Seasons.Spring)
		{
		KGScanAndPerform();
		}
		

    
        // Places the clock, ramps, skybox, fog, lighting and satellites at the start hour.
        SetEnvStartSettings(_startAt);

        // Hands GSpheresGator the root transform and the sphere settings after everything else has
        // been placed.
        GSpheresGator.Instance.Initialize(transform,ActivateStarfieldGS,GSLayers,GenerateDomeTop);
	
    }
    #endregion
    #region UPDATE
    /// <summary>
    /// Per-frame order: input, clock, ramps and phase come first, then the systems that sample
    /// them. Each Freeze flag skips its own part.
    /// </summary>
    void Update()
    {
        // Checked every frame, so toggling UseAmbienceAudioGator at runtime takes effect.
        if (!UseAmbienceAudioGator)
        {
          
            transform.GetComponent<AmbienceAudioGator>().enabled = false;
			
			
        }
        else
        {
			
           
			transform.GetComponent<AmbienceAudioGator>().enabled = true;
			
        }
        TempInput();
        TimeGenerator();
        
        TimeRampStepsUniversal(false);
        GetDayInPercentage();
        ToD(false);

        SeasonalCorrections(false);


        if(!FreezeSatellites)
        CelestialBodiesRotation(false);

        
        if (!FreezeFog)
            AdjustFog();

        // Every branch clears the weather-change flags. Procedural and the Static modes also mark
        // the skybox as not blending.
        if (SkyBoxMode == SkyBoxModes.Procedural)
        {
            if (!FreezeSkyBoxHdr)
                SkyBoxHdr(false);
            SkyBoxIsBlending = false;
            isChangingWeatherForSkyBoxBlend = false;
            isChangingWeatherForSky = false;
        }
        else
            if (SkyBoxMode == SkyBoxModes.Blend6x6)
            {
                if (!FreezeSkyBox)
                    Blend6x6();

                isChangingWeatherForSkyBoxBlend = false;
                isChangingWeatherForSky = false;

            }
            else if (SkyBoxMode == SkyBoxModes.Blend2CubeMaps)
            {
                if (!FreezeSkyBox)
                    Blend2CubeMaps();

                if (!FreezeSkyBoxHdr)
                    SkyBoxHdr(false);

               

                isChangingWeatherForSkyBoxBlend = false;
                isChangingWeatherForSky = false;
            }
            else if (SkyBoxMode == SkyBoxModes.Blend3CubeMaps)
            {
                if (!FreezeSkyBox)
                    Blend3CubeMaps();

                if (!FreezeSkyBoxHdr)
                    SkyBoxHdr(false);

                isChangingWeatherForSkyBoxBlend = false;
                isChangingWeatherForSky = false;
            }
            else if (SkyBoxMode == SkyBoxModes.Static6x6 || SkyBoxMode == SkyBoxModes.StaticCubeMap)
            {
             
                if (!FreezeSkyBoxHdr)
                    SkyBoxHdr(false);

                

                SkyBoxIsBlending = false;
                isChangingWeatherForSkyBoxBlend = false;
                isChangingWeatherForSky = false;

            }

        if (!FreezeSkyGradient)
            SkyGradientAdjust();

        if (!FreezeGlobalIllumination)
            AdjustLighting();

    }



    #endregion
   
    /// <summary>
    /// Converts a game hour into cycle seconds and seeds every ramp and rendering value directly
    /// through the reset paths, instead of easing them. Example: 6.5 hours with a 60 s cycle gives
    /// _timeOfDay 16.25 s and a minute counter of 30. The reset paths add the elapsed fraction to
    /// the ramp fields, so those must be 0 on entry; TimeHookUp zeroes them first.
    /// </summary>
    private void SetEnvStartSettings(float startPlayAt)
    {
        if (startPlayAt > 24f)
        {
            _startAt = 24f;
            startPlayAt = 24f;
        }


		
        _timeOfDay = startPlayAt / inGameClockHourTick;

       

      
        GetDayInPercentage();

        _inGameClockHour = startPlayAt;
        _inGameClockMinutes = (startPlayAt - Mathf.Floor(startPlayAt)) * MINUTE;
       
       
        TimeRampStepsUniversal(true);

        // ToD runs after the clock is set so the phase matches the start hour. The sky blend setup
        // then reads the universal ramp seeded just above.
        ToD(true);

        BlendSkyBoxSetUp();

       

        // The grabber must exist before SetFog reads it for cubemap fog colors.
        InitCMColorGrabber();
        SeasonalCorrections(true);
        
        SkyBoxHdr(true);
        
        SetFog(); 

        SkyGradientSetup(); 

        SetupEnvLighting(); 

        CelestialBodiesRotation(true); 

        // Syncs the audio mixer with the weather at the start hour.
        ResetAAGWexMixer();



    }
    #region  UPDATE METHODS
    /// <summary>
    /// Advances the cycle seconds, game hour and game minute by Time.deltaTime, rolls days and
    /// weekdays over, then checks the timed events. In god mode the right mouse button cycles
    /// timeScale through 1, 4, 8 and back to 1.
    /// </summary>
    void TimeGenerator()
         {
         if (GodModeOn)
         {

        if (Input.GetMouseButtonDown(1))
        {
            if (Time.timeScale == 1)
            {
                Time.timeScale = 4;
                _timeMultiplier = "4";
            }

            else if (Time.timeScale == 4)
            {
                Time.timeScale = 8;
                _timeMultiplier = "8";
            }

            else
            {
                Time.timeScale = 1;
                _timeMultiplier = null;
            }

            Time.fixedDeltaTime = .02f * Time.timeScale;
        }
        
        }




        _timeOfDay += Time.deltaTime;
     
        // At 0.4 hours per second and a 0.02 s frame, the hour moves by 0.008 and the minute by
        // 0.48.
        _inGameClockHour += inGameClockHourTick * Time.deltaTime;
        _inGameClockMinutes += _inGameClockMinutesTick * Time.deltaTime;

        // Rollover keeps the surplus so no time is lost; the day counter and weekday advance and
        // the event latches reset.
        if (_inGameClockHour > 24f)
               {
            _inGameClockHour -= 24f;
            _daysCount++;
            if (Today != Days.Saturday)
            {
                Today = (Days)((int)Today + 1);
            }
            else
            {
                Today = Days.Sunday;
            }

            if (TEV_1_IsActive || TEV_2_IsActive)
                    ResetTimedEventsBools();
               }

        // Minutes wrap separately from the hour; only the hour counter rolls the day over.
        if (_inGameClockMinutes > 59.999f)
        {
            _inGameClockMinutes -= 60f;
          
        }

        // Keeps _timeOfDay inside one cycle, carrying the surplus over.
        if (_timeOfDay > _dayCycleInSeconds)
        {
            _timeOfDay -= _dayCycleInSeconds;

         
        }

        if (EventsManagerOn)
            EGEMUpdate();

    }
    /// <summary>
    /// Keeps TimeRampModifierUniversal as the day position from 0 to 1. Each frame it adds
    /// deltaTime / cycle; on reset it adds _timeOfDay / cycle to the current value. Values past 1
    /// wrap by subtracting 1, and values under 0.00001 snap to 0. Example: a reset at 30 s of a 60
    /// s cycle from 0 gives 0.5.
    /// </summary>
    void TimeRampStepsUniversal(bool reset)
    {

        if (!reset)
        {
            TimeRampModifierUniversal += timeRampStepsUniversal * Time.deltaTime;
           
        }
        else
        {
            timeRampStepsUniversal = 1f / _dayCycleInSeconds;
            TimeRampModifierUniversal += timeRampStepsUniversal * _timeOfDay;

        }
        if (TimeRampModifierUniversal > 1)
        {
            TimeRampModifierUniversal--;
        }


        if (TimeRampModifierUniversal < 0.000010f)
            TimeRampModifierUniversal = 0f;

    }
    /// <summary>
    /// Classifies _timeOfDay against the boundaries in this order: SunRise, Morning, AfterNoon,
    /// SunSet, Evening, Night. With equinox values at 60 s, 20 s lies in [18, 30) and is Morning. A
    /// value outside [0, cycle) falls through. On reset, hour 12 or 0 then picks AfterNoon or Night
    /// and any other hour leaves the phase unchanged. Otherwise the phase becomes Idle and the sun
    /// and moon velocities are cleared.
    /// </summary>
    void ToD(bool reset)
    {
        _last_tod = _tod;
        if (_timeOfDay >= SunRise && _timeOfDay < MidMorningStart)
            _tod = TimeOfDay.SunRise;

        else if (_timeOfDay >= MidMorningStart && _timeOfDay < noonTime)
            _tod = TimeOfDay.Morning;

        else if (_timeOfDay >= noonTime && _timeOfDay < SunSet)
            _tod = TimeOfDay.AfterNoon;

        else if (_timeOfDay >= SunSet && _timeOfDay < EveningStart)
            _tod = TimeOfDay.SunSet;

        else if (_timeOfDay >= EveningStart && _timeOfDay < _dayCycleInSeconds)
        {
            _tod = TimeOfDay.Evening;
                  }
        else if (_timeOfDay >= 0f && _timeOfDay < SunRise)
        {
            _tod = TimeOfDay.Night;
           
        }


        else
            if (reset)
            {
                if (_inGameClockHour == 12f)
                {
                    _tod = TimeOfDay.AfterNoon;

                }
                else if (_inGameClockHour == 0f)

                {
                    _tod = TimeOfDay.Night;
                }
            }
            else
            {
                sunLightIntensityRefSpeed = 0;
                satlLightIntensityRefSpeed = 0;
                _tod = TimeOfDay.Idle;
            }

        // A phase change is announced once, on the call where it happens.
        if (_last_tod != _tod)
        {
            if (EventsManagerOn)
                EGEventsManager.Instance.TriggerOnToDChanged();
        }

    }



    // Event Manager Update
    void EGEMUpdate()
    {
        // Each event fires once per in-game day, on the first frame whose floored hour equals x
        // and whose minute counter is at least y; (7, 30) fires between 07:30 and 07:59. SingleDay
        // mode also requires Today to match the configured day. The latch is cleared at day
        // rollover.
        if (TEV_1_IsActive)
        {
            if (TEV_1_repm == TEVRepeatModes.EveryDay)
            {
                if (tev_1_isCalled == false)
                {
                    if (Mathf.Floor(_inGameClockHour) == TEV_1_hh_mins.x && _inGameClockMinutes >= TEV_1_hh_mins.y)
                    {
                        // Event ids 1 and 2 match the two configured slots.
                        EGEventsManager.Instance.TrigTimeEvent(1);
                        tev_1_isCalled = true;
                    }
                }
            }
            else
            {
                if (TEV_1_Day == Today && tev_1_isCalled == false)
                {
                    if (Mathf.Floor(_inGameClockHour) == TEV_1_hh_mins.x && _inGameClockMinutes >= TEV_1_hh_mins.y)
                    {
                        EGEventsManager.Instance.TrigTimeEvent(1);
                        tev_1_isCalled = true;
                    }
                }
            }
        }

        if (TEV_2_IsActive)
        {
            if (TEV_2_repm == TEVRepeatModes.EveryDay)
            {
                if (tev_2_isCalled == false)
                {
                    if (Mathf.Floor(_inGameClockHour) == TEV_2_hh_mins.x && _inGameClockMinutes >= TEV_2_hh_mins.y)
                    {
                        EGEventsManager.Instance.TrigTimeEvent(2);
                        tev_2_isCalled = true;
                    }
                }
            }
            else
            {
                if (TEV_2_Day == Today && tev_2_isCalled == false)
                {
                    if (Mathf.Floor(_inGameClockHour) == TEV_2_hh_mins.x && _inGameClockMinutes >= TEV_2_hh_mins.y)
                    {
                        EGEventsManager.Instance.TrigTimeEvent(2);
                        tev_2_isCalled = true;
                    }
                }
            }
        }


    }


    void ResetTimedEventsBools()
    {
        tev_1_isCalled = false;
        tev_2_isCalled = false;
    }


    /// <summary>
    /// Rounds the cycle position to a whole percentage, so anything under 0.5 percent rounds to 0
    /// and raises TrigOnNewDay. With a 60 s cycle, every frame in the first 0.3 s raises it.
    /// SetEnvStartSettings raises it too when starting at hour 0.
    /// </summary>
    void GetDayInPercentage()
    {
        _dayInPercentage = (_timeOfDay / _dayCycleInSeconds) * 100;
        _dayInPercentage = Mathf.Round(_dayInPercentage);

        if (_dayInPercentage == 0f)
        {
            EGEventsManager.Instance.TrigOnNewDay();

        }
   }


    /// <summary>
    /// Runs every frame and rebuilds the boundaries from currentSeason, which SetUpComponents
    /// also takes from the stored season, so a season change takes effect at once.
    /// </summary>
    void SeasonalCorrections(bool init)
    {
        SetCycleFixes(currentSeason);

        
    }

	/// <summary>
	/// Writes the four boundaries as day fractions, then scales them to seconds. Summer moves them
	/// by shcInCents (0.02) toward a longer day and winter toward a shorter one. Example at 60 s:
	/// summer gives SunRise 12 s, MidMorningStart 16.8 s, SunSet 46.2 s and EveningStart 49.2 s. It
	/// runs every frame, so values set through the _SunRise-style setters last only until the next
	/// Update.
	/// </summary>
	void SetCycleFixes(AtmosGator.Seasons seas)
	{
			
		if(seas ==AtmosGator.Seasons.Autumn || seas == AtmosGator.Seasons.Spring)
			{
		SunRise=0.22f;
		SunSet=0.75f;
		EveningStart=0.8f;
        MidMorningStart = 0.3f;
				}
				else
				if (seas == AtmosGator.Seasons.Summer)
				{
		
        SunRise=0.22f-shcInCents;
        MidMorningStart = 0.3f - shcInCents;
        SunSet = 0.75f + shcInCents;
        EveningStart = 0.8f + shcInCents;
				
				}
				else
				if (seas == AtmosGator.Seasons.Winter)
				{
				SunRise=0.22f+ shcInCents;
				 MidMorningStart = 0.3f + shcInCents;
				SunSet=0.75f-shcInCents;
				EveningStart=0.8f- shcInCents;
			
					
				}

                SunRise *= _dayCycleInSeconds;
                SunSet *= _dayCycleInSeconds;
                EveningStart *=_dayCycleInSeconds;
                MidMorningStart *=_dayCycleInSeconds;
				
	}
	
	
	
	
    /// <summary>
    /// On init, turns each sun and moon from its midnight position by the whole angle for the
    /// elapsed _timeOfDay; per frame, it adds the angle for Time.deltaTime. A Revolution sun spins
    /// about its local X axis, and any other sun orbits sunPivot around world Z. A Revolution moon
    /// orbits this object around Z at the sun rate plus its own drift, 6.22 degrees per second for
    /// a 60 s cycle. Other celestial types are not moved here.
    /// </summary>
    void CelestialBodiesRotation(bool Init)
    {
        if (Init)
        {
            for (int i = 0; i < _satScripts.Length; i++)
            {
                if (_satScripts[i].cType == Satellite.CelestialTypes.TheSun)
                {
                    if (_satScripts[i].RotationType == Satellite.RotationTypes.Revolution)
                    {
                        Satellites[i].Rotate(new Vector3(_sunDegreeRotation, 0f, 0f) * _timeOfDay);
                    }
                    else
                    {  
                        Satellites[i].RotateAround(sunPivot.position, Vector3.forward, _sunDegreeRotation * _timeOfDay);
                    }
                }

                else
                    if (_satScripts[i].cType == Satellite.CelestialTypes.TheMoon)
                    {
                        if (Satellites[i].GetComponent<Satellite>().RotationType ==  Satellite.RotationTypes.Revolution)
                        {  
							
							// Init adds the moon's own start angle and then tilts it 6 degrees
							// about world X; the per-frame path applies neither.
							Satellites[i].RotateAround(myTransform.position, Vector3.forward, _satScripts[i].moonStartRot + (_sunDegreeRotation + _moonDegreeRotation) * _timeOfDay);
							Satellites[i].RotateAround(myTransform.position, Vector3.right, 6);
                        }

                    }

            }
        }
        else
        {
            for (int i = 0; i < _satScripts.Length; i++)
            {

                if (_satScripts[i].cType == Satellite.CelestialTypes.TheSun)
                {
                    if (_satScripts[i].RotationType == Satellite.RotationTypes.Revolution)
                    {
                        Satellites[i].Rotate(new Vector3(_sunDegreeRotation, 0f, 0f) * Time.deltaTime);
                    
                    }
                    else
                    {
                       
                        Satellites[i].RotateAround(sunPivot.position, Vector3.forward, _sunDegreeRotation * Time.deltaTime);

                    }
                }
                else
                    if (_satScripts[i].cType == Satellite.CelestialTypes.TheMoon)
                    {
                        if (Satellites[i].GetComponent<Satellite>().RotationType == Satellite.RotationTypes.Revolution)
                        {
                            Satellites[i].RotateAround(myTransform.position, Vector3.forward,  (_sunDegreeRotation + _moonDegreeRotation) * Time.deltaTime);
                        }

                    }
            }
        }


    }

    /// <summary>
    /// Eases the skybox _Exposure toward HDRCurve at the day ramp minus the overcast reduction,
    /// floored at 0. In Procedural mode it also eases _AtmosphereThickness and the sun size; in
    /// other modes it may rotate the skybox. The reset path sets the same values directly from
    /// _timeOfDay and applies the full reduction at once.
    /// </summary>
    void SkyBoxHdr(bool reset)
    {


        if (!reset)
        {
            // Own day ramp, separate from the universal one, wrapped to 0-1.
            scatteringCurveRampSteps = 1f / DayCycleInSeconds;
            scatteringCurveRampModifier += scatteringCurveRampSteps * Time.deltaTime;
            if (scatteringCurveRampModifier > 1f)
            {
                scatteringCurveRampModifier--;
            }

            if (scatteringCurveRampModifier < 0f)
            {
                scatteringCurveRampModifier = 0f;
            }
          

            // The reduction eases toward 0 in clear or partly cloudy weather and toward HDROvcAtt
            // otherwise, closing 0.5 × deltaTime of the gap each frame.
            if (CheckForClearWeather())
            {
                if (finalHDROvcAtt > 0f)
                {
                    finalHDROvcAtt = Mathf.Lerp(finalHDROvcAtt, 0, 0.5f * Time.deltaTime);
                }

                else
                {
                    finalHDROvcAtt = 0;
                }
            }
            else
            {
                if (finalHDROvcAtt < HDROvcAtt)
                {
                    finalHDROvcAtt = Mathf.Lerp(finalHDROvcAtt, HDROvcAtt, 0.5f * Time.deltaTime);
                }
                else
                {
                    finalHDROvcAtt = HDROvcAtt;
                }
            }


            // Example: curve value 1.2, reduction 0.1, current exposure 1.0 and deltaTime 0.02
            // give 1.0 + 0.02 × 0.1 = 1.002.
            float hdr = Mathf.Lerp(RenderSettings.skybox.GetFloat("_Exposure"), HDRCurve.Evaluate(scatteringCurveRampModifier) - finalHDROvcAtt, skyBoxHdrAppliedSpeed * Time.deltaTime);
       

            if (hdr <= 0f)
                hdr = 0f;
         
            RenderSettings.skybox.SetFloat("_Exposure", hdr);

            if (SkyBoxMode == SkyBoxModes.Procedural)
            {


                RenderSettings.skybox.SetFloat("_AtmosphereThickness", Mathf.Lerp(RenderSettings.skybox.GetFloat("_AtmosphereThickness"), AtmosThickness.Evaluate(scatteringCurveRampModifier), skyBoxHdrAppliedSpeed * Time.deltaTime));
                Proc_SunSize(reset);
                // Procedural mode never rotates, because the flag is cleared before the rotation
                // check below.
                RotateSkyBox = false;
            }

        

            if (RotateSkyBox)
            {
               
                float rot = RenderSettings.skybox.GetFloat("_Rotation");
                rot += SBRotSpeed * Time.deltaTime;
                RenderSettings.skybox.SetFloat("_Rotation", rot);
            }
        }


        else
        {
            // Resets the ramp to 0 before adding the elapsed fraction, unlike the other reset
            // paths.
            scatteringCurveRampModifier = 0f;
            scatteringCurveRampSteps = 1f / DayCycleInSeconds;
            scatteringCurveRampModifier += scatteringCurveRampSteps * _timeOfDay;
            if (scatteringCurveRampModifier > 1f)
            {
                scatteringCurveRampModifier--;
            }

            if (scatteringCurveRampModifier < 0.00001f)
            {
                scatteringCurveRampModifier = 0f;
            }
            float finExp = 0f;

            if (CheckForClearWeather())
            {
                finExp = 0f;
            }
            else
            {
                finExp = HDROvcAtt;
            }

            RenderSettings.skybox.SetFloat("_Exposure", HDRCurve.Evaluate(scatteringCurveRampModifier)-finExp);

            if (SkyBoxMode == SkyBoxModes.Procedural)
            {
                RenderSettings.skybox.SetFloat("_AtmosphereThickness", AtmosThickness.Evaluate(scatteringCurveRampModifier));
                Proc_SunSize(reset);
            }

           

            if (RotateSkyBox)
            {

                RenderSettings.skybox.SetFloat("_Rotation", StartRotation);
            }

        }
    }

    /// <summary>
    /// Picks a _SunSize target by phase. Evening and Night get the night size, the 15 s before
    /// SunSet get the sunset size, and the span from 90 s before to 35 s after SunRise gets the
    /// sunrise size; the day size covers the rest. Weather other than clear or partly cloudy forces
    /// 0. These windows are in cycle seconds, so their share of the day grows as the cycle gets
    /// shorter. Per frame it closes 0.05 × deltaTime of the gap; on reset it jumps straight to the
    /// target.
    /// </summary>
    void Proc_SunSize(bool reset)
    {

        float final_sunsize_rot = RenderSettings.skybox.GetFloat("_SunSize");

        float sizeOutput = 0f;
       
        if (_tod == TimeOfDay.Evening || _tod == TimeOfDay.Night)
        {
            sizeOutput = ProcSunSize_Night;
        }
        else if (_timeOfDay > SunSet-15f && _timeOfDay < SunSet)
        {
            sizeOutput = ProcSunSize_SunSet;
        }
        else if (_timeOfDay > SunRise-90f && _timeOfDay < SunRise+35f)
        {
           sizeOutput = ProcSunSize_SunRise;
        }
        else
        {

            sizeOutput = ProcSunSize_Day;

            
        }

        if (AccessAtmosGatorScript.WeatherNow != AtmosGator.WeatherStatuses.clear && AccessAtmosGatorScript.WeatherNow != AtmosGator.WeatherStatuses.partlyCloudy)
        {
            sizeOutput = 0f;
        }

        if (!reset)
        {
            RenderSettings.skybox.SetFloat("_SunSize", Mathf.Lerp(final_sunsize_rot, sizeOutput, 0.05f * Time.deltaTime));
        }
        else
        {
            RenderSettings.skybox.SetFloat("_SunSize", sizeOutput);
        }


    }
    /// <summary>
    /// Seeds the sky ramp from _timeOfDay and writes the tint directly: _Tint for cubemap skyboxes,
    /// _SkyTint for the procedural one. The ramp is added to, so it must be 0 on entry.
    /// </summary>
    void SkyGradientSetup()
    {
        skyGradientRampModifier += skyGradientRampSteps * _timeOfDay;
       
        if (skyGradientRampModifier > 1f)
        {
            skyGradientRampModifier--;
        }

        skyGradientColNow = SkyBoxGradient.Evaluate(skyGradientRampModifier);

        if (!CheckForClearWeather())
        {
            // Percentage reduction: SkyGradientDesaturate 10 turns a channel of 0.8 into 0.72.
            skyGradientColNow.r -= skyGradientColNow.r / 100 * SkyGradientDesaturate;
            skyGradientColNow.g -= skyGradientColNow.g / 100 * SkyGradientDesaturate;
            skyGradientColNow.b -= skyGradientColNow.b / 100 * SkyGradientDesaturate;
        }

     
        if (SkyUseGradients)
        {
            if (SkyBoxMode != SkyBoxModes.Procedural)
                RenderSettings.skybox.SetColor("_Tint", skyGradientColNow);
            else
                RenderSettings.skybox.SetColor("_SkyTint", skyGradientColNow);
        }

       

       
    }
    /// <summary>
    /// Per-frame version: advances the ramp by deltaTime / cycle and damps each tint channel toward
    /// the sampled color with SmoothDamp over SkyGradientDesaturateSpeed seconds. Alpha is kept
    /// from the material.
    /// </summary>
    void SkyGradientAdjust()
    {
        skyGradientRampModifier += skyGradientRampSteps * Time.deltaTime;
        if (skyGradientRampModifier > 1f)
        {
            skyGradientRampModifier--;
        }

        skyGradientColNow = SkyBoxGradient.Evaluate(skyGradientRampModifier);

        if (!CheckForClearWeather())
        {
            skyGradientColNow.r -= skyGradientColNow.r / 100 * SkyGradientDesaturate;
            skyGradientColNow.g -= skyGradientColNow.g / 100 * SkyGradientDesaturate;
            skyGradientColNow.b -= skyGradientColNow.b / 100 * SkyGradientDesaturate;
        }

       

        if (SkyUseGradients)
        {
            if (SkyBoxMode != SkyBoxModes.Procedural)
            {// some skybox are builded with the _tint parameter to colorize,for that we use gradient
                Color final = RenderSettings.skybox.GetColor("_Tint");

                final.r = Mathf.SmoothDamp(final.r, skyGradientColNow.r, ref skyBoxRefSpeedRed, SkyGradientDesaturateSpeed);
                final.g = Mathf.SmoothDamp(final.g, skyGradientColNow.g, ref skyBoxRefSpeedGreen, SkyGradientDesaturateSpeed);
                final.b = Mathf.SmoothDamp(final.b, skyGradientColNow.b, ref skyBoxREfSpeedBlue, SkyGradientDesaturateSpeed);
            RenderSettings.skybox.SetColor("_Tint", final);
        }
            else
            {
                Color final = RenderSettings.skybox.GetColor("_SkyTint");

                final.r = Mathf.SmoothDamp(final.r, skyGradientColNow.r, ref skyBoxRefSpeedRed, SkyGradientDesaturateSpeed);
                final.g = Mathf.SmoothDamp(final.g, skyGradientColNow.g, ref skyBoxRefSpeedGreen, SkyGradientDesaturateSpeed);
                final.b = Mathf.SmoothDamp(final.b, skyGradientColNow.b, ref skyBoxREfSpeedBlue, SkyGradientDesaturateSpeed);
                RenderSettings.skybox.SetColor("_SkyTint", final);
            }
       }
    }
  
        #region SkyBoxes
    /// <summary>
    /// Used only in the blending modes. It sets _Blend from SkyboxBlendAB at the universal ramp,
    /// and _BlendC either from SkyboxBlendC or from the weather constants. It relies on
    /// TimeRampStepsUniversal(true) having run, as SetEnvStartSettings does just before calling it.
    /// </summary>
    void BlendSkyBoxSetUp()
    {

        if (SkyBoxMode != SkyBoxModes.StaticCubeMap && SkyBoxMode != SkyBoxModes.Static6x6 && SkyBoxMode != SkyBoxModes.Procedural)
        {
            RenderSettings.skybox.SetFloat("_Blend", SkyboxBlendAB.Evaluate(TimeRampModifierUniversal));



            if (!BlendCbyWeather)
            {
                RenderSettings.skybox.SetFloat("_BlendC", SkyboxBlendC.Evaluate(TimeRampModifierUniversal));
            }
            else
            {


                if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.clear)
                {
                    RenderSettings.skybox.SetFloat("_BlendC", BlendCClear);

                }
                else if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy)
                {

                    RenderSettings.skybox.SetFloat("_BlendC", BlendCPartlyC);

                }
                else
                {
                    RenderSettings.skybox.SetFloat("_BlendC", BlendCOvc);
                }
            }

        }
            

    }

    /// <summary>
    /// Eases _Blend toward the curve value, closing deltaTime of the gap each frame; Blend6x6 does
    /// the same.
    /// </summary>
    void Blend2CubeMaps()
    {

    
        RenderSettings.skybox.SetFloat("_Blend", Mathf.Lerp(RenderSettings.skybox.GetFloat("_Blend"), SkyboxBlendAB.Evaluate(TimeRampModifierUniversal), 1f * Time.deltaTime));

    }
    /// <summary>
    /// Also eases _BlendC toward the curve or, with BlendCbyWeather, toward the constant for the
    /// current weather. Clear and partly cloudy are told apart here, unlike in
    /// CheckForClearWeather.
    /// </summary>
    void Blend3CubeMaps()
    {
        
        RenderSettings.skybox.SetFloat("_Blend", Mathf.Lerp(RenderSettings.skybox.GetFloat("_Blend"), SkyboxBlendAB.Evaluate(TimeRampModifierUniversal), 1f * Time.deltaTime));

        if (!BlendCbyWeather)
        {
            RenderSettings.skybox.SetFloat("_BlendC", Mathf.Lerp(RenderSettings.skybox.GetFloat("_BlendC"), SkyboxBlendC.Evaluate(TimeRampModifierUniversal), 1f * Time.deltaTime));
        }
        else
        {


            if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.clear)
            {
                RenderSettings.skybox.SetFloat("_BlendC", Mathf.Lerp(RenderSettings.skybox.GetFloat("_BlendC"), BlendCClear, 1f * Time.deltaTime));

            }
            else if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy)
            {

                RenderSettings.skybox.SetFloat("_BlendC", Mathf.Lerp(RenderSettings.skybox.GetFloat("_BlendC"), BlendCPartlyC, 1f * Time.deltaTime));
            }
            else
            {
                RenderSettings.skybox.SetFloat("_BlendC", Mathf.Lerp(RenderSettings.skybox.GetFloat("_BlendC"), BlendCOvc, 1f * Time.deltaTime));
              
            }

        }
    }
    
    void Blend6x6()
    {

        RenderSettings.skybox.SetFloat("_Blend", Mathf.Lerp(RenderSettings.skybox.GetFloat("_Blend"), SkyboxBlendAB.Evaluate(TimeRampModifierUniversal), 1f * Time.deltaTime));


    }

    /// <summary>
    /// Steps skyBoxBlendValue by SkyBoxOvcMixSpd per second and swaps AtmosGator's two skybox
    /// texture slots by index. By day it puts index 2 (poor weather) or 1 (clear-ish weather) in
    /// the first slot and runs the value down while the material's _Blend is above 0. In Evening
    /// and Night it puts 0 in the second slot and runs the value up while _Blend is below 1. Once
    /// the end is reached, the slots are rearranged and isChangingWeatherForSkyBoxBlend is cleared.
    /// </summary>
    void MegaSwitchThing()
    {
        if (!CheckForClearWeather())
        {
           
            if ((_tod != TimeOfDay.Night) && (_tod != TimeOfDay.Evening))
            {
                AccessAtmosGatorScript.SwitchSkyBoxTex(2);

                if (RenderSettings.skybox.GetFloat("_Blend") > 0f)
                {
                    skyBoxBlendValue -= SkyBoxOvcMixSpd * Time.deltaTime;
                }
                else
                {
                    AccessAtmosGatorScript.SwitchSkyBoxTex1(2);
                    skyBoxBlendValue = 1f;
                    AccessAtmosGatorScript.SwitchSkyBoxTex(0);
                    isChangingWeatherForSkyBoxBlend = false;

                }

            }
            else
            {

            

            if (_tod == TimeOfDay.Evening)
            {


                if (RenderSettings.skybox.GetFloat("_Blend") > 0f)
                {
                    skyBoxBlendValue -= SkyBoxOvcMixSpd * Time.deltaTime;
                    if (EGState == EGStates.Dev)
                        Debug.LogError("I should never see this");
                }
                else
                {
                    AccessAtmosGatorScript.SwitchSkyBoxTex1(2);
                    skyBoxBlendValue = 0f;
                    isChangingWeatherForSkyBoxBlend = false;

                }

            }
            else
                if (_tod == TimeOfDay.Night)
                {

                    AccessAtmosGatorScript.SwitchSkyBoxTex1(0);
                    if (RenderSettings.skybox.GetFloat("_Blend") < 1f)
                    {
                        skyBoxBlendValue += SkyBoxOvcMixSpd * Time.deltaTime;
                    }
                    else
                    {
                        AccessAtmosGatorScript.SwitchSkyBoxTex(0);
                        skyBoxBlendValue = 0f;
                        AccessAtmosGatorScript.SwitchSkyBoxTex1(2);
                        isChangingWeatherForSkyBoxBlend = false;

                    }

                }



            }
        

        }

        // We Are  Clear 

        else
        {
          

            if ((_tod != TimeOfDay.Night) && (_tod != TimeOfDay.Evening))
            {
                AccessAtmosGatorScript.SwitchSkyBoxTex(1);

                if (RenderSettings.skybox.GetFloat("_Blend") > 0f)
                {
                    skyBoxBlendValue -= SkyBoxOvcMixSpd * Time.deltaTime;
                }
                else
                {
                    AccessAtmosGatorScript.SwitchSkyBoxTex1(1);
                    skyBoxBlendValue = 1f;
                    AccessAtmosGatorScript.SwitchSkyBoxTex(0);
                    isChangingWeatherForSkyBoxBlend = false;

                }

            }
            else
            {
                AccessAtmosGatorScript.SwitchSkyBoxTex1(0);
                if (RenderSettings.skybox.GetFloat("_Blend") < 1f)
                {
                    skyBoxBlendValue += SkyBoxOvcMixSpd * Time.deltaTime;
                }
                else
                {
                    AccessAtmosGatorScript.SwitchSkyBoxTex(0);
                    skyBoxBlendValue = 0f;
                    AccessAtmosGatorScript.SwitchSkyBoxTex1(1);
                    isChangingWeatherForSkyBoxBlend = false;

                }


            }

        }

    }

	
 


    /// <summary>
    /// Creates the grabber once and initializes it with the number of cubemaps in play: 1 for the
    /// static modes, 2 or 3 for the cubemap blends. Procedural and Blend6x6 do not initialize it,
    /// so cubemap fog colors fall back to a Dev warning and CubeMapColorOut returns white.
    /// </summary>
    void InitCMColorGrabber()
    {
        if (cubeMapColorGrabber == null)
        {
            cubeMapColorGrabber = new CubeMapColorGrabber();
        }

        if (SkyBoxMode == SkyBoxModes.Static6x6 || SkyBoxMode == SkyBoxModes.StaticCubeMap)
        {
            cubeMapColorGrabber.Initialize(1);
        }

        else
        if (SkyBoxMode == SkyBoxModes.Blend2CubeMaps)
        {
            cubeMapColorGrabber.Initialize(2);
        }
        else
            if (SkyBoxMode == SkyBoxModes.Blend3CubeMaps)
            {
                cubeMapColorGrabber.Initialize(3);
            }
    }
    #endregion
    /// <summary>
    /// Start-time lighting: maps the ambient mode, seeds the light and ambient ramps from
    /// _timeOfDay, and writes ambient color, ambient intensity and each satellite light directly.
    /// Weather that is neither clear nor partly cloudy takes AmbLightAttenuator percent off color
    /// and intensity, so 50 halves them.
    /// </summary>
    void SetupEnvLighting()
    {
        if (AmbientLightMode == AmbientLightModes.Custom)
        {
            RenderSettings.ambientMode = AmbientMode.Custom;
        }
        else if (AmbientLightMode == AmbientLightModes.Color)
        {
            RenderSettings.ambientMode = AmbientMode.Flat;
        }
        else
            if (AmbientLightMode == AmbientLightModes.Skybox)
                 {
                RenderSettings.ambientMode = AmbientMode.Skybox;

            }

            else
                if (AmbientLightMode == AmbientLightModes.Trilight)
                 {
                     RenderSettings.ambientMode = AmbientMode.Trilight;
                }




        // Both ramps are added to, so they must be 0 on entry; TimeHookUp zeroes them.
        sunLightGCRampModifier += sunLightGCRampSteps * _timeOfDay;

        ambLightRampModifier += ambLightGradientRampSteps * _timeOfDay;

        if (sunLightGCRampModifier > 1f)
        {
            sunLightGCRampModifier--;
        }

        if (sunLightGCRampModifier < 0f)
        {
            sunLightGCRampModifier = 0f;
        }

        if (ambLightRampModifier > 1f)
        {
            ambLightRampModifier--;
        }

        if (ambLightRampModifier < 0f)
        {
            ambLightRampModifier = 0f;
        }

        // The moon is given the same gradient color as the sun just below.
        Color gradientColor = DirLightsGradient.Evaluate(sunLightGCRampModifier);

        // YOU SHOULD ADJUST THE MOON COLOR INDIVIDUALLY
        MoonLightColor = gradientColor;

        EquatorGradientColNow = EquatorGradient.Evaluate(ambLightRampModifier);
        ambLightIntensityNow = AmbLightSkyIntCurve.Evaluate(ambLightRampModifier);

        if (!CheckForClearWeather())
        {
            EquatorGradientColNow.r -= EquatorGradientColNow.r / 100 * AmbLightAttenuator;
            EquatorGradientColNow.g -= EquatorGradientColNow.g / 100 * AmbLightAttenuator;
            EquatorGradientColNow.b -= EquatorGradientColNow.b / 100 * AmbLightAttenuator;

            ambLightIntensityNow -= ambLightIntensityNow / 100 * AmbLightAttenuator;
        }

        if (AmbLightUseGradient)
        {
            if (AmbientLightMode == AmbientLightModes.Trilight)
            {
           
                // Trilight writes the same color to equator and sky; the ground color is not
                // touched.
                RenderSettings.ambientEquatorColor = EquatorGradientColNow;
               RenderSettings.ambientSkyColor = EquatorGradientColNow;
            }

            else
                if (AmbientLightMode == AmbientLightModes.Color)
            {
                RenderSettings.ambientLight = EquatorGradientColNow;
            }

            else
                if (AmbientLightMode == AmbientLightModes.Skybox)
            {
                RenderSettings.ambientSkyColor = EquatorGradientColNow;
                RenderSettings.ambientLight = EquatorGradientColNow;
            }

        }

        if (AmbLightDynIntensity)
        {
            RenderSettings.ambientIntensity = ambLightIntensityNow;
        }

        float flrBrightness=0f;

        // Flare brightness is full only in clear weather, mid in partly cloudy weather and minimum
        // otherwise.
        if (CheckForFullClearWex())
           
        {
            flrBrightness = FlareIntensityMax;
        }
        else
            if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy)
        {
            flrBrightness = FlareIntensityMid;
        }
        else
        {
            flrBrightness = FlareIntensityMin;
        }

        float sunLightFinalQuality = 0f;
        float moonlightFinalQuality = 0f;
        sunLightFinalQuality = SunLightCurve.Evaluate(sunLightGCRampModifier);
        moonlightFinalQuality = SatLightCurve.Evaluate(sunLightGCRampModifier);
        // DirLightsCurrentDim 0.2 turns a curve value of 0.9 into 0.7; negative results are
        // clamped to 0.
        sunLightFinalQuality -= DirLightsCurrentDim;
        moonlightFinalQuality -= DirLightsCurrentDim;

        if (sunLightFinalQuality < 0f)
            sunLightFinalQuality = 0f;

        if (moonlightFinalQuality < 0f)
            moonlightFinalQuality = 0f;


        // Each lit satellite needs a Light, and a non-moon one also needs a LensFlare. The last
        // non-moon light sets DirLightColor_Output.
        for (int i = 0; i < _satScripts.Length; i++)
        {
            
            if (_satScripts[i].HasLight)
            {
                if (!_satScripts[i].IsMoon)
                {
                    Satellites[i].GetComponent<Light>().intensity = sunLightFinalQuality;
                    Satellites[i].GetComponent<Light>().color = gradientColor;
                    DirLightColor_Output = gradientColor;
                    Satellites[i].GetComponent<LensFlare>().brightness =flrBrightness;
                    
                }
                else
                {
                    
                    Satellites[i].GetComponent<Light>().intensity =moonlightFinalQuality;
                    Satellites[i].GetComponent<Light>().color =MoonLightColor;
                }
                
            }

        }

    }

    /// <summary>
    /// Per-frame version of SetupEnvLighting. It advances both ramps by deltaTime / cycle and damps
    /// lights, flare and ambient toward their targets with SmoothDamp instead of writing them
    /// directly.
    /// </summary>
    void AdjustLighting()
    {
        float sunLightFinalQuality = 0f;
        float moonlightFinalQuality = 0f;
        float finalFlareBrightness = 0f;

        sunLightGCRampModifier += sunLightGCRampSteps * Time.deltaTime;

       
        if (sunLightGCRampModifier > 1f)
        {
            sunLightGCRampModifier--;
        }

        if (sunLightGCRampModifier < 0f)
        {
            sunLightGCRampModifier = 0f;
        }

        Color currentDirLightGColorColor = DirLightsGradient.Evaluate(sunLightGCRampModifier);
        DirLightColor_Output = currentDirLightGColorColor;

        sunLightFinalQuality = SunLightCurve.Evaluate(sunLightGCRampModifier);
        moonlightFinalQuality = SatLightCurve.Evaluate(sunLightGCRampModifier);
        sunLightFinalQuality -= DirLightsCurrentDim;
        moonlightFinalQuality -= DirLightsCurrentDim;

        if (sunLightFinalQuality < 0f)
            sunLightFinalQuality = 0f;

        if (moonlightFinalQuality < 0f)
            moonlightFinalQuality = 0f;

        if (CheckForFullClearWex())
        {
            finalFlareBrightness = FlareIntensityMax;
        }
        else if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy)
        {
            finalFlareBrightness = FlareIntensityMid;
        }
        else
        {
          
                finalFlareBrightness = FlareIntensityMin;
        }

        // Adds a flare boost of 0.3 in the last 20 cycle seconds before SunSet.
        if (_tod == TimeOfDay.AfterNoon && SunSet - _timeOfDay < 20)
        {
            finalFlareBrightness += 0.3f;
        }

        ambLightRampModifier += ambLightGradientRampSteps * Time.deltaTime;

        if (ambLightRampModifier > 1f)
        {
            ambLightRampModifier--;
        }

        if (ambLightRampModifier < 0f)
        {
            ambLightRampModifier = 0f;
        }

        EquatorGradientColNow = EquatorGradient.Evaluate(ambLightRampModifier);

        ambLightIntensityNow = AmbLightSkyIntCurve.Evaluate(ambLightRampModifier);
        // Here partly cloudy weather counts as poor weather too, unlike the start path, which uses
        // CheckForClearWeather.
        if (AccessAtmosGatorScript.WeatherNow != AtmosGator.WeatherStatuses.clear)
        {
           
                // Clouds-shadow cycle with the defaults (20 s, 12 per second): the attenuator
                // climbs 12 points per second for 20 s, holds for 4 s, falls for the next 16 s,
                // and the timer restarts at 40 s. The clamp keeps it in 0-100. Only this branch
                // changes it, so it keeps its value when the weather clears.
                if (AmbLightCloudsShadows)
                {
                    AmbLightCloudsShadowsTimer += Time.deltaTime;

                    if (AmbLightCloudsShadowsTimer < AmbLightCloudsShadowsTime)
                    {
                        AmbLightAttenuator += AmbLightCloudsSpeed * Time.deltaTime;
                    }
                    else if (AmbLightCloudsShadowsTimer >= AmbLightCloudsShadowsTime)
                    {
                        if (AmbLightCloudsShadowsTimer > AmbLightCloudsShadowsTime * 2)
                        {
                            AmbLightCloudsShadowsTimer = 0;
                        }
                        else if (AmbLightCloudsShadowsTimer > AmbLightCloudsShadowsTime + 4)
                        {
                            AmbLightAttenuator -= AmbLightCloudsSpeed * Time.deltaTime;
                        }
                    }

                    AmbLightAttenuator = Mathf.Clamp(AmbLightAttenuator, 0f, 100f);
                 

                }
           
            EquatorGradientColNow.r -= EquatorGradientColNow.r / 100 * AmbLightAttenuator;
            EquatorGradientColNow.g -= EquatorGradientColNow.g / 100 * AmbLightAttenuator;
            EquatorGradientColNow.b -= EquatorGradientColNow.b / 100 * AmbLightAttenuator;

          
                // Moves only deltaTime of the reduction per frame: intensity 1 with attenuator 50
                // and deltaTime 0.02 gives 0.99 before the SmoothDamp below.
                ambLightIntensityNow = Mathf.Lerp(ambLightIntensityNow, ambLightIntensityNow - (ambLightIntensityNow / 100 * AmbLightAttenuator), 1 * Time.deltaTime);
            
        }
        else
        {

            // Clear weather subtracts 0 percent, so the sampled intensity passes through
            // unchanged.
            ambLightIntensityNow = Mathf.Lerp(ambLightIntensityNow, ambLightIntensityNow - (ambLightIntensityNow / 100 * 0f), 1 * Time.deltaTime);

        }


        #region ADJUST_AMBT

        if (AmbLightUseGradient)
        {

            // The picked copy supplies only alpha; every color channel is then damped from
            // RenderSettings.ambientLight, whatever the mode.
            if (AmbientLightMode == AmbientLightModes.Trilight)
                finalEquatorColor = RenderSettings.ambientEquatorColor;
            else
                finalEquatorColor = RenderSettings.ambientLight;

            finalEquatorColor.r = Mathf.SmoothDamp(RenderSettings.ambientLight.r, EquatorGradientColNow.r, ref ambLightRefSpeedRed, AmbientLightSpeed);
            finalEquatorColor.g = Mathf.SmoothDamp(RenderSettings.ambientLight.g, EquatorGradientColNow.g, ref ambLightRefSpeedGreen, AmbientLightSpeed);
            finalEquatorColor.b = Mathf.SmoothDamp(RenderSettings.ambientLight.b, EquatorGradientColNow.b, ref ambLightRefSpeedBlue, AmbientLightSpeed);




            if (AmbientLightMode == AmbientLightModes.Trilight)
            {
              
                RenderSettings.ambientEquatorColor = finalEquatorColor;
                RenderSettings.ambientSkyColor = finalEquatorColor;
            }
            else
                if (AmbientLightMode == AmbientLightModes.Color)
                {
                    RenderSettings.ambientLight = finalEquatorColor;
                }
                else
                    if (AmbientLightMode == AmbientLightModes.Skybox)
                    {
                        RenderSettings.ambientLight = finalEquatorColor;
                    }
        }

        // Damped from the current RenderSettings intensity every frame, but written back only when
        // AmbLightDynIntensity is set.
        ambLightIntensityNow = Mathf.SmoothDamp(RenderSettings.ambientIntensity, ambLightIntensityNow, ref ambLightRefSpeedIntensity, AmbientLightSpeed);
        if (AmbLightDynIntensity)
        {
            RenderSettings.ambientIntensity = ambLightIntensityNow;
        }

        #endregion
        // The sun and moon share the gradient color here. Each light damps its intensity with its
        // own velocity field over DirLightsSpeed seconds.
        for (int i = 0; i < _satScripts.Length; i++)
        {
          
                if (_satScripts[i].HasLight )
                {
                    if (!_satScripts[i].IsMoon )
                    {

                        float EiLight = Satellites[i].GetComponent<Light>().intensity;
                        float flareBrighnessRef = Satellites[i].GetComponent<LensFlare>().brightness;


                        Satellites[i].GetComponent<Light>().intensity = Mathf.SmoothDamp(EiLight, sunLightFinalQuality, ref sunLightIntensityRefSpeed, DirLightsSpeed);
                        Satellites[i].GetComponent<Light>().color = currentDirLightGColorColor;
                       

                        
                        Satellites[i].GetComponent<LensFlare>().brightness = Mathf.SmoothDamp(flareBrighnessRef, finalFlareBrightness, ref sunFlareIntensityRefSpeed, FlareInOutTime);

                  

                    }
                    else
                    {

                        float EiLight = Satellites[i].GetComponent<Light>().intensity;

                        

                        Satellites[i].GetComponent<Light>().intensity = Mathf.SmoothDamp(EiLight, moonlightFinalQuality, ref satlLightIntensityRefSpeed, DirLightsSpeed);
                        Satellites[i].GetComponent<Light>().color = currentDirLightGColorColor;
                    }

               }
  
        }
        


    }
    #endregion

  
    #region FOG
    /// <summary>
    /// Start-time fog: seeds the fog ramp from _timeOfDay and writes the color, density or linear
    /// distances directly. Does nothing while RenderSettings.fog is off.
    /// </summary>
    void SetFog()
    {
        if (RenderSettings.fog)
        {
            fogGradientRampModifier += fogGradientRampSteps * _timeOfDay;

            if (fogGradientRampModifier > 1f)
            {
                fogGradientRampModifier--;
            }

            if (FogColorMode == FogColorModes.GrabFromGradient)
            {
               
                fogGradientColNow = FogGradient.Evaluate(fogGradientRampModifier);

                // FogDesaturate 50 halves each gradient channel in weather that is neither clear
                // nor partly cloudy.
                if (!CheckForClearWeather())
                {
                    fogGradientColNow.r -= fogGradientColNow.r / 100 * FogDesaturate;
                    fogGradientColNow.g -= fogGradientColNow.g / 100 * FogDesaturate;
                    fogGradientColNow.b -= fogGradientColNow.b / 100 * FogDesaturate;


                }



                RenderSettings.fogColor = fogGradientColNow;
            }

            else
                if (FogColorMode == FogColorModes.GrabFromCubeMap)
                {
                    // Needs InitCMColorGrabber to have run; SetEnvStartSettings calls it before
                    // this method.
                    if (cubeMapColorGrabber != null && cubeMapColorGrabber.Initialized)
                    {
                        RenderSettings.fogColor = cubeMapColorGrabber.PickColorAtSpot();
                    }
                    else
                    {
                        if (EGState == EGStates.Dev)
                            Debug.LogWarning("cubeMapColorGrabber is null or not Initialized!!" + "//TODO");
                    }

                }

            // Exponential density follows the clear or overcast curve at the fog ramp, or the
            // fixed densities when curves are off.
            if (FogType == FogTypes.Exp)
            {
                if (CheckForClearWeather())
                {
                    if (ExpFogUsesCurves)
                    {
                        RenderSettings.fogDensity = FogClearDensity.Evaluate(fogGradientRampModifier);
                    }
                    else
                    {
                        RenderSettings.fogDensity = BaseExpFogDensity;
                    }

                }
                else
                {
                    if (ExpFogUsesCurves)
                    {
                        RenderSettings.fogDensity = FogOvercastDensity.Evaluate(fogGradientRampModifier);
                    }
                    else
                    {
                        RenderSettings.fogDensity = OvcExpFogDensity;
                    }
                }
            }
            else
                if (FogType == FogTypes.Linear)
                {
                    if (CheckForClearWeather())
                    {
                        RenderSettings.fogEndDistance = LFogEndClear.Evaluate(fogGradientRampModifier);
                        RenderSettings.fogStartDistance = LFogStartClear.Evaluate(fogGradientRampModifier);
                    }
                    else
                    {
                        RenderSettings.fogEndDistance = LFogEndOvc.Evaluate(fogGradientRampModifier);
                        RenderSettings.fogStartDistance = LFogStartOvc.Evaluate(fogGradientRampModifier);

                    }
                }


        }
    }
   
    /// <summary>
    /// Per-frame fog: advances the fog ramp and damps the gradient color channel by channel over
    /// FogColorSpeed. In EGFog mode it also damps density or linear distances toward
    /// weather-dependent targets over fogSpeedModifier seconds.
    /// </summary>
    void AdjustFog()
    {
       
        if (RenderSettings.fog)
        {
            fogGradientRampModifier += fogGradientRampSteps * Time.deltaTime;

            if (fogGradientRampModifier > 1f)
            {
                fogGradientRampModifier--;
            }

            if (FogColorMode == FogColorModes.GrabFromGradient)
            {
                fogGradientColNow = FogGradient.Evaluate(fogGradientRampModifier);

                if (!CheckForClearWeather())
                {
                    fogGradientColNow.r -= fogGradientColNow.r / 100 * FogDesaturate;
                    fogGradientColNow.g -= fogGradientColNow.g / 100 * FogDesaturate;
                    fogGradientColNow.b -= fogGradientColNow.b / 100 * FogDesaturate;
                }


                // Alpha is kept from the current fog color.
                fogFinalColor = RenderSettings.fogColor;

                fogFinalColor.r = Mathf.SmoothDamp(RenderSettings.fogColor.r, fogGradientColNow.r, ref fogRefSpeedRed, FogColorSpeed);
                fogFinalColor.g = Mathf.SmoothDamp(RenderSettings.fogColor.g, fogGradientColNow.g, ref fogRefSpeedGreen, FogColorSpeed);
                fogFinalColor.b = Mathf.SmoothDamp(RenderSettings.fogColor.b, fogGradientColNow.b, ref fogRefSpeedBlue, FogColorSpeed);

                RenderSettings.fogColor = fogFinalColor;

            }
            else
                if (FogColorMode == FogColorModes.GrabFromCubeMap)
                {
                    // This will use the current cubemap and grab a color
                    // from cubemap faces SPOT
                    if (cubeMapColorGrabber != null && cubeMapColorGrabber.Initialized)
                    {
                        RenderSettings.fogColor = cubeMapColorGrabber.PickColorAtSpot();
                    }
                    else
                    {
                        if (EGState == EGStates.Dev)
                            Debug.LogWarning("cubeMapColorGrabber is null or not Initialized!!TODO");
                    }

                }

            if (fogDyn == FogDynamics.EGFog)
            {
                if (FogType == FogTypes.Exp)
                {
                    float sp = 0f;

                    sp = fogSpeedModifier;

                    if (CheckForClearWeather())
                    {
                        if (ExpFogUsesCurves)
                        {
                            fogDensityValue = FogClearDensity.Evaluate(fogGradientRampModifier);
                        }
                        else
                        {

                            // With fixed densities, ExpFogFullClear gives fully clear weather zero
                            // density and partly cloudy weather the base density.
                            if (!ExpFogFullClear)
                            {
                                fogDensityValue = BaseExpFogDensity;
                            }
                            else
                            {
                                if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.clear)
                                {
                                    fogDensityValue = 0f;
                                }
                                else
                                {
                                    fogDensityValue = BaseExpFogDensity;
                                }
                            }

                        }

                    }
                    else
                    {
                        if (ExpFogUsesCurves)
                        {
                            fogDensityValue = FogOvercastDensity.Evaluate(fogGradientRampModifier);
                        }
                        else
                        {
                            fogDensityValue = OvcExpFogDensity;
                        }
                    }

                    float currentDe = RenderSettings.fogDensity;
                    RenderSettings.fogDensity = Mathf.SmoothDamp(currentDe, fogDensityValue, ref fogExpRefSpeed, sp);
                }
                else
                    if (FogType == FogTypes.Linear)
                    {
                        float referanceLstart = 0f;
                        float referanceLend = 0f;
                        float sp = 0f;
                        sp = fogSpeedModifier;


                        // Start and end distances are damped separately, each with its own
                        // velocity.
                        referanceLstart = RenderSettings.fogStartDistance;
                        referanceLend = RenderSettings.fogEndDistance;

                        if (CheckForClearWeather())
                        {
                            FogLinEndValue = LFogEndClear.Evaluate(fogGradientRampModifier);
                            FogLinStartValue = LFogStartClear.Evaluate(fogGradientRampModifier);
                        }
                        else
                        {
                            FogLinEndValue = LFogEndOvc.Evaluate(fogGradientRampModifier);
                            FogLinStartValue = LFogStartOvc.Evaluate(fogGradientRampModifier);

                        }

                        RenderSettings.fogEndDistance = Mathf.SmoothDamp(referanceLend, FogLinEndValue, ref fogLinEndRefSpeed, sp);
                        RenderSettings.fogStartDistance = Mathf.SmoothDamp(referanceLstart, FogLinStartValue, ref fogLinStartRefSpeed, sp);


                    }
            }
            else
            {
                // Free mode only damps exponential density toward the stored fogDensityValue,
                // which this branch does not recompute. Linear distances are left alone.
                if (FogType == FogTypes.Exp)
                {
                    float sp = 0f;

                    sp = fogSpeedModifier;
                    float currentDe = RenderSettings.fogDensity;
                    RenderSettings.fogDensity = Mathf.SmoothDamp(currentDe, fogDensityValue, ref fogLinEndRefSpeed, sp);
                }


            }
         }
    }
    #endregion

  
    #region CHECKS         
    /// <summary>
    /// Clear and partly cloudy both count as clear. Sky tint, exposure, sun size, fog and
    /// start-time ambient all use this test.
    /// </summary>
    public bool CheckForClearWeather()
    {
        if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.clear ||
          AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy)

        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test, applied to the forecast.
    /// </summary>
    public bool CheckForClearWeatherForecast()
    {
        if (AccessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.clear ||
          AccessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.partlyCloudy)

        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for fully clear weather; used to pick the maximum flare brightness.
    /// </summary>
    public bool CheckForFullClearWex()
    {

        if (AccessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.clear)
        {
            return true;
        }


        return false;
    }
    #endregion

    #region WEATHER      
	
	/// <summary>
	/// Asks AtmosGator to start a weather change unless a sky change is still under way. The
	/// god-mode W key calls it.
	/// </summary>
	public void StartWCS()
	{
		
		if (!isChangingWeatherForSky && !isChangingWeatherForSkyBoxBlend)
		AccessAtmosGatorScript.StartWeatherChangeSequence();
	}

    /// <summary>
    /// Handler for EGEventsManager.OnWexChanged. It re-syncs the audio mixer snapshot and notifies
    /// the EG Pro component when one is attached.
    /// </summary>
    private void WeatherIsChanged()
    {
        
        ResetAAGWexMixer();
      
        if (accessEGProFeats != null)
        {
            accessEGProFeats.WexChanges();
        }
    }

	
    #endregion




    #region SETUP
    /// <summary>
    /// Pairs with OnEnable, so a disabled or destroyed object no longer receives weather changes.
    /// </summary>
    void OnDisable()
    {
        EGEventsManager.OnWexChanged -= WeatherIsChanged;
    }
    /// <summary>
    /// Applies run mode, weather source, fog mode, cameras, dome settings and child toggles once,
    /// from Awake. DemoMode takes precedence over EGState, and Build turns the GUI and god mode
    /// off. The children StarsGator, EGLandScape, EGGUI and FPSHUD are looked up by name and must
    /// exist, as must a DomeGator among the children.
    /// </summary>
    void SetUpComponents()
    {
        if (DemoMode)
        {
            EnableGui = true;
            GodModeOn = true;
            EventsManagerOn = true;

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                // In the editor search in Resources Folder
                STL_FileManager.Instance.Initialize(false, "EnvironmentGator/Resources/Xml");
            }
            else // Otherwise search in streamingassets
            {
                STL_FileManager.Instance.Initialize(true, string.Empty);
            }
        }
        else
        {
            if (EGState == EGStates.Dev)
            {
                EnableGui = true;
                GodModeOn = true;
            }
            else
                if (EGState == EGStates.Build)
                {
                    EnableGui = false;
                    GodModeOn = false;
                    EventsManagerOn = true;
                }
        }



        // When a SceneLoadManager is present, its stored hour, season and weather strings win over
        // the inspector. currentSeason is then copied back from AtmosGator so the seasonal code
        // uses the loaded season.
        if (SceneLoadOption == OnSceneLoadOptions.Enabled)
        {
            if (FindObjectOfType<SceneLoadManager>())
            {
               
                SceneLoadManager man = FindObjectOfType<SceneLoadManager>();

               
                _startAt = man.startAt;
                
                SetCurrentSeason(man.season);
                currentSeason = AccessAtmosGatorScript.CurrentSeason;
                SetCurrenWexParameters(man.currentWex, man.forecast, "dyn");
               
                man = null;
            }
            else
            {
                // No manager yet: the inspector values are pushed and one is initialized through
                // its Instance.
                AccessAtmosGatorScript.WeatherNow = weatherAtStart;
                AccessAtmosGatorScript.WeatherForecast = forecastWeather;
                AccessAtmosGatorScript.CurrentSeason = currentSeason;
                AccessAtmosGatorScript.WexType = wexType;
                AccessAtmosGatorScript.wexChangeProbabilty = Variability;
                SceneLoadManager.Instance.Initialize();
            }
        }
        else
        {
            AccessAtmosGatorScript.WeatherNow = weatherAtStart;
            AccessAtmosGatorScript.WeatherForecast = forecastWeather;
            AccessAtmosGatorScript.CurrentSeason = currentSeason;
            AccessAtmosGatorScript.WexType = wexType;
            AccessAtmosGatorScript.wexChangeProbabilty = Variability;
        }


        if (EventsManagerOn)
            EGEventsManager.Instance.Initialize();

        if (!UseAmbienceAudioGator)
        {
          
            accessAAG.enabled = false;
			
			
        }
        else
        {

            accessAAG.enabled = true;
        }
        if (!UseFog)
        {
            RenderSettings.fog = false;
        }
        else
        {



            if (FogType == FogTypes.Exp)
            {
                RenderSettings.fogMode = FogMode.Exponential;
            }
            else
            {
                RenderSettings.fogMode = FogMode.Linear;
            }

            RenderSettings.fog = true;
        }



        // Camera.main is used when no camera is assigned; CameraFade is added to the first camera
        // if missing.
        if (Cameras.Count == 0)
        {
            Cameras.Add(Camera.main);
        }

        if (CameraFadeOn)
        {


            if (!Cameras[0].GetComponent<CameraFade>())
            {
                Cameras[0].gameObject.AddComponent<CameraFade>();
            }
            Cameras[0].GetComponent<CameraFade>().enabled = true;
        }
        else
        {
            if (Cameras[0].GetComponent<CameraFade>())
            {
                Cameras[0].GetComponent<CameraFade>().enabled = false;

            }
        }


        // Dome settings are pushed into the child DomeGator.
        accessGDomeScript = GetComponentInChildren<DomeGator>();
        accessGDomeScript.SurroundingCloudsActive = SrdCloudsMode == SurroundingsClouds.TheGDome;
        accessGDomeScript.GDomeScale = GDomeScale;
        accessGDomeScript.SphereColliderRadius = GDomeColliderRadius;
        accessGDomeScript.GdomeQualityMode = GDomeQualityMode;
        accessGDomeScript.SlicesColorGradient = GDomeGradient;

        // EG PRO
        if (EGProFeatsAvail)
        {
            if (!gameObject.GetComponent<EGPro_Features>())
            {
                gameObject.AddComponent<EGPro_Features>();
                accessEGProFeats = transform.GetComponent<EGPro_Features>();
            }
            else
                if (accessEGProFeats == null)
                    accessEGProFeats = transform.GetComponent<EGPro_Features>();


        }
        else
        {
            accessEGProFeats = null;
        }


        if (StarsGatorOn)
        {
            transform.FindChild("StarsGator").gameObject.SetActive(true);
            transform.FindChild("StarsGator").gameObject.GetComponent<StarsGator>().SetFadeTime(StarfieldIN, StarfieldOUT);
        }
        else
        {
            transform.FindChild("StarsGator").gameObject.SetActive(false);
        }

        if (LandScape)
        {
            transform.FindChild("EGLandScape").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("EGLandScape").gameObject.SetActive(false);
        }

        // GUI
        if (EnableGui)
        {
            transform.FindChild("EGGUI").transform.gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("EGGUI").transform.gameObject.SetActive(false);
        }

        if (!FpsHudOn)
        {
            transform.FindChild("FPSHUD").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("FPSHUD").gameObject.SetActive(true);
        }





    }
    /// <summary>
    /// The season sets the sun pivot offset (winter -0.5, spring and autumn 0, summer 0.5), SunArc
    /// is added, and the result is clamped to -1..1. Summer with SunArc 0.3 gives 0.8; winter with
    /// SunArc -0.8 gives -1.
    /// </summary>
    void SetOrbitalParameters()
    {
        if (currentSeason == AtmosGator.Seasons.Autumn || currentSeason == AtmosGator.Seasons.Spring)
        {
            sunPivotToSeason = 0f;
        }
        else
        if (currentSeason == AtmosGator.Seasons.Winter)
        {
            sunPivotToSeason = -0.5f;
        }
        else
        if (currentSeason == AtmosGator.Seasons.Summer)
        {
            sunPivotToSeason = 0.5f;
        }

        sunPivotToSeason += SunArc;

        if (sunPivotToSeason < -1f)
            sunPivotToSeason = -1f;

        if (sunPivotToSeason > 1f)
            sunPivotToSeason = 1f;

        
    }

    /// <summary>
    /// Scales the world child to WorldRadius (minimum 100), sinks it by WorldRadius, raises the sun
    /// pivot by sunPivotToSeason × WorldRadius / 2 and scales the sky shell. Example: radius 100,
    /// SkyScale 1.025 and offset 0.8 put the world at y -100, the pivot 40 above this object and
    /// DistanceGroundAtmos at 2.5. Sky and Ground are then hidden.
    /// </summary>
    void SetUpGeo()
    {
        if (WorldRadius < 100f)
        {
            WorldRadius = 100f;
        }
        WorldPositionOffset = WorldRadius / 2;
        Transform worldGO = transform.FindChild(GameWorldName).transform;
        worldGO.localScale = new Vector3(WorldRadius, WorldRadius, WorldRadius);
        worldGO.position = new Vector3(0f, -WorldPositionOffset * 2, 0f);
        sunPivot = worldGO.FindChild("SOP").transform;
        sunPivot.transform.position = myTransform.position + Vector3.up * sunPivotToSeason * WorldPositionOffset;
        worldGO.FindChild("Sky").localScale = new Vector3(SkyScale, SkyScale, SkyScale);
        DistanceGroundAtmos = (WorldRadius * (worldGO.FindChild("Sky").localScale.y) - WorldRadius);
        worldGO.FindChild("Sky").gameObject.SetActive(false);
        worldGO.FindChild("Ground").gameObject.SetActive(false);



    }

    /// <summary>
    /// Returns percentageOutput percent of total: (200, 15) gives 30.
    /// </summary>
    private float FindPercentage(float total, float percentageOutput)
    {
        float c = 0f;
        c = total / 100 * percentageOutput;
        return c;
    }
    /// <summary>
    /// With scene loading enabled, hands SceneLoadManager the clock hour and lowercased season and
    /// weather names. The lowercase forms match the strings that SetCurrentSeason and
    /// SetCurrenWexParameters read back.
    /// </summary>
    void OnDestroy()
    {


        if (SceneLoadOption == OnSceneLoadOptions.Enabled)
            SceneLoadManager.Instance.StoreValues(_InGameClockHour, AccessAtmosGatorScript.CurrentSeason.ToString().ToLower(),
                AccessAtmosGatorScript.WeatherNow.ToString().ToLower(), AccessAtmosGatorScript.WeatherForecast.ToString().ToLower());


    }



    /// <summary>
    /// Jumps the whole environment to HookTimeAt. Dynamic weather is held as fixed during the jump,
    /// and the blends, clocks and all ramps are zeroed. Clouds and spheres are prepared before and
    /// finished after, satellites go back to midnight, and SetEnvStartSettings replays the start
    /// path. The day count and weekday are kept. Setting _tod to Idle makes the replayed ToD report
    /// a change whenever it finds a phase.
    /// </summary>
    public void TimeHookUp()
    {
        bool eG = false;
        if (AccessAtmosGatorScript.WexType == AtmosGator.WeatherEngineTypes.Dyn)
        {
            AccessAtmosGatorScript.WexType = AtmosGator.WeatherEngineTypes.Fix;
            eG = true;
        }
        _tod = TimeOfDay.Idle;
        if (SkyBoxMode == SkyBoxModes.Blend2CubeMaps || SkyBoxMode == SkyBoxModes.Blend6x6)
        {
            RenderSettings.skybox.SetFloat("_Blend", 0f);

        }
        else if (SkyBoxMode == SkyBoxModes.Blend3CubeMaps)
        {
            RenderSettings.skybox.SetFloat("_Blend", 0f);
            RenderSettings.skybox.SetFloat("_BlendC", 0f);
        }

        // Zeroing these is required because the reset paths add to them.
        _timeOfDay = 0f;
        _inGameClockHour = 0f;
        _inGameClockMinutes = 0f;
        TimeRampModifierUniversal = 0f;
        skyGradientRampModifier = 0f;
        sunLightGCRampModifier = 0f;
        ambLightRampModifier = 0f;
        fogGradientRampModifier = 0f;

        if (AccessAtmosGatorScript.SimEGClouds == true)
            AccessAtmosGatorScript.PrepareCloudsForHookUp(false);

        GSpheresGator.Instance.PerformHookUp(false);
        
        for (int i = 0; i < Satellites.Length; i++)
        {
            Satellites[i].GetComponent<Satellite>().ResetToMidnightPos(WorldRadius, DistanceGroundAtmos);
        }

        SetEnvStartSettings(HookTimeAt);

        // CLOUDS
        if (AccessAtmosGatorScript.SimEGClouds == true)
            AccessAtmosGatorScript.PrepareCloudsForHookUp(true);


        GSpheresGator.Instance.PerformHookUp(true);

        // Restores the dynamic weather engine only if it was switched above.
        if (eG)
        {
            AccessAtmosGatorScript.WexType = AtmosGator.WeatherEngineTypes.Dyn;
        }

        if (UseAmbienceAudioGator)
        {
            ResetAAGWexMixer();
        }


        // should be the last one to run here
        if (EGProFeatsAvail && EGProEnabled && EGProModulesState[0])
        {
            accessEGProFeats.ShaftsInit();
        }
    }
    #endregion


    /// <summary>
    /// Shifts gradient and curve keys for the season through a temporary KeysGator instance, using
    /// shcInCents (0.02 of the day) as the shift. It also moves the star fade times: summer adds 4
    /// to StarfieldIN and takes 3 from StarfieldOUT, and winter takes 2 and adds 3. Only slots
    /// switched on in KGActiveGradients and KGActiveCurves are adjusted, and slot 6 follows
    /// AtmosGator's KGGInternal. The instance is destroyed at the end.
    /// </summary>
    void KGScanAndPerform()
    {
        // PRE - ADJUSTS
        
        if (currentSeason == AtmosGator.Seasons.Summer)
        {
            StarfieldIN +=(int)(_seasonalHourCorrection + 2f);
            StarfieldOUT -=(int)(_seasonalHourCorrection + 1f);
        }
        else if (currentSeason == AtmosGator.Seasons.Winter)
        {
            StarfieldIN -=(int)(_seasonalHourCorrection);
            StarfieldOUT +=(int)(_seasonalHourCorrection+1f);
        }

        KeysGator.Instance.Initialize();

        if (KGActiveGradients[0] == true)
        {
           
            KeysGator.Instance.AdjustGradientKeys(FogGradient, shcInCents, currentSeason);

        }

        if (KGActiveGradients[1] == true)
        {
            KeysGator.Instance.AdjustGradientKeys(SkyBoxGradient, shcInCents, currentSeason);

        }


        if (KGActiveGradients[2] == true)
        {
            KeysGator.Instance.AdjustGradientKeys(GSGradientOne, shcInCents, currentSeason);
        }

        if (KGActiveGradients[3] == true)
        {
            KeysGator.Instance.AdjustGradientKeys(EquatorGradient, shcInCents, currentSeason);
        }

        if (KGActiveGradients[4] == true)
        {
            KeysGator.Instance.AdjustGradientKeys(DirLightsGradient, shcInCents, currentSeason);
        }

        if (AccessAtmosGatorScript.KGGInternal == true)
        {
            KGActiveGradients[6] = true;
            KeysGator.Instance.AdjustGradientKeys(AccessAtmosGatorScript.ACFGradient, shcInCents, currentSeason);
        }
        else
        {
            KGActiveGradients[6] = false;
        }
            
        if (KGActiveCurves[0] == true)
        {
           
            KeysGator.Instance.AdjustCurveKey(HDRCurve, shcInCents, currentSeason);
            KeysGator.Instance.AdjustCurveKey(AtmosThickness, shcInCents, currentSeason);
        }

        if (KGActiveCurves[1] == true)
        {
         
            KeysGator.Instance.AdjustCurveKey(FogClearDensity, shcInCents, currentSeason);
            KeysGator.Instance.AdjustCurveKey(FogOvercastDensity, shcInCents, currentSeason);
            KeysGator.Instance.AdjustCurveKey(LFogStartClear, shcInCents, currentSeason);
            KeysGator.Instance.AdjustCurveKey(LFogEndClear, shcInCents, currentSeason);
            KeysGator.Instance.AdjustCurveKey(LFogStartOvc, shcInCents, currentSeason);
            KeysGator.Instance.AdjustCurveKey(LFogEndOvc, shcInCents, currentSeason);
        }

        if (KGActiveCurves[2] == true)
        {
            KeysGator.Instance.AdjustCurveKey(SunLightCurve, shcInCents, currentSeason);
        }

        if (KGActiveCurves[3] == true)
        {
            KeysGator.Instance.AdjustCurveKey(SatLightCurve, shcInCents, currentSeason);
        }

        KeysGator.Instance.DestroyInstance();
    }
	
	#region EXTERNAL CALLS
	
		/// <summary>
		/// Maps a lowercase season name onto AtmosGator; an unknown string leaves the season
		/// unchanged.
		/// </summary>
		private void SetCurrentSeason(string season)
	{
		
		switch(season)
		{
			case "summer":
			AccessAtmosGatorScript.CurrentSeason = AtmosGator.Seasons.Summer;
			break;
			
			case "winter":
			AccessAtmosGatorScript.CurrentSeason = AtmosGator.Seasons.Winter;
			break;
			
			case "autumn":
			AccessAtmosGatorScript.CurrentSeason = AtmosGator.Seasons.Autumn;
			break;
			
			case "spring":
			AccessAtmosGatorScript.CurrentSeason = AtmosGator.Seasons.Spring;
			break;
			
			
			
			
		}
		
	}
	
	/// <summary>
	/// Maps lowercase weather names for the current weather and the forecast, and "dyn" or "fix"
	/// for the engine type, onto AtmosGator. The type is also mirrored into wexType. Unmatched
	/// strings leave the existing value in place.
	/// </summary>
	private void SetCurrenWexParameters(string currentwex,string forecast,string type)
	{
		switch(currentwex)
		{
			case "clear":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.clear;
			
			break;
			
			case "partlycloudy":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.partlyCloudy;
			
			break;
			
			
			case "overcast":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.overcast;
			
			break;
			
			case "lightrain":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.lightRain;
			
			break;
			
			case "heavyrain":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.heavyRain;
			
			break;
			
			case "lightsnow":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.lightSnow;
			
			break;
			
			case "heavysnow":
			
			AccessAtmosGatorScript.WeatherNow = AtmosGator.WeatherStatuses.heavySnow;
			
			break;
		}
		
		
		
		
		switch(forecast)
		{
			case "clear":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.clear;
			
			break;
			
			case "partlycloudy":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.partlyCloudy;
			
			break;
			
			
			case "overcast":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.overcast;
			
			break;
			
			case "lightrain":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.lightRain;
			
			break;
			
			case "heavyrain":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.heavyRain;
			
			break;
			
			case "lightsnow":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.lightSnow;
			
			break;
			
			case "heavysnow":
			
			AccessAtmosGatorScript.WeatherForecast = AtmosGator.WeatherStatuses.heavySnow;
			
			break;

				
			
		
		}
		
		switch(type)
		{
			case "dyn":
			
			AccessAtmosGatorScript.WexType = AtmosGator.WeatherEngineTypes.Dyn;
            wexType = AtmosGator.WeatherEngineTypes.Dyn;
			
			break;
			
			case "fix":
			
			AccessAtmosGatorScript.WexType = AtmosGator.WeatherEngineTypes.Fix;
            wexType = AtmosGator.WeatherEngineTypes.Fix;
			
			break;
			
				
			
		
		}
	}
	
	#endregion
	
	/// <summary>
	/// Passes the enum name as it is, not lowercased (partlyCloudy, for example), to pick the audio
	/// snapshot. accessAAG must have been found in Awake.
	/// </summary>
	private void ResetAAGWexMixer()
	{
        accessAAG.SetWeatherMixerSnapShots(AccessAtmosGatorScript.WeatherNow.ToString());
	}

    #region    GETTERS SETTERS
    public float _StartAt
    { get { return _startAt; } set { _startAt = value; } }
    public float DayCycleInSeconds { get { return _dayCycleInSeconds; } }
    public float DayInPercentage { get { return _dayInPercentage; } }
    public float _TimeOfDay { get { return _timeOfDay; } }
    public float _InGameClockHour { get { return _inGameClockHour; } }
    public float _InGameClockMinutes { get { return _inGameClockMinutes; } }
    public string _TimeMultiplier { get { return _timeMultiplier; } }
    /// <summary>
    /// These setters write values in seconds, but SeasonalCorrections rebuilds the boundaries every
    /// frame, so a set value lasts only until the next Update.
    /// </summary>
    public float _SunRise { get { return SunRise;} set { SunRise = value; } }
    public float _SunSet { get { return SunSet; } set { SunSet = value; } }
    public float _EveningStart { get { return EveningStart;} set { EveningStart = value; } }
    public float _MidMorningStart { get { return MidMorningStart; } set { MidMorningStart = value; } }
    public float _SunSetLenght { get { return sunSetLenght; } }
    public float _SunRiseLenght { get { return sunRiseLenght; } }
    public int _DaysCount { get { return _daysCount; } }
    public string _DayCurrent { get { return Today.ToString(); } }
    public float _HookTimeAt { get { return HookTimeAt; } set { HookTimeAt = value; } }
    public float ShcInSeconds { get { return shcInSeconds; } }
    public float SeasonalHourCorrection { get { return _seasonalHourCorrection;} }

    /// <summary>
    /// Color at the grabber's spot, or white when no grabber is initialized.
    /// </summary>
    public UnityEngine.Color CubeMapColorOut
    {
        get
        {
            if (cubeMapColorGrabber != null && cubeMapColorGrabber.Initialized)
            {
                return cubeMapColorGrabber.PickColorAtSpot();
            }
            else
            {
                return Color.white;
            }
        }
    
    }
    #endregion
	
	#region PUBLIC EXTERNAL CALLS
	
	/// <summary>
	/// Loads a scene by build index with Application.LoadLevel; when scene loading is enabled,
	/// OnDestroy then stores the state for it.
	/// </summary>
	public void EGTestLoadLevel(int levelIndex)
	{
	
		
		Application.LoadLevel(levelIndex);
	}
	
	
	/// <summary>
	/// Toggles the flag that gates the mouse and key controls in TimeGenerator and TempInput.
	/// </summary>
	public void SwitchGodMode()
	{
		
	
		
		GodModeOn=  !GodModeOn;
	
	}
	#endregion

    #region TEMP_DEBUG_STUFF
    /// <summary>
    /// God-mode keys, acted on when released: W requests a weather change, T runs TimeHookUp and F
    /// toggles the FPSHUD child.
    /// </summary>
    void TempInput()
    {
        if (GodModeOn == true)
        {
            if (Input.GetKeyUp(KeyCode.W))
            {
				StartWCS();
            }

            if (Input.GetKeyUp(KeyCode.T))
            {
                TimeHookUp();
            }

            if (Input.GetKeyUp(KeyCode.F))
            {
                FpsHudOn = !FpsHudOn;
                if (!FpsHudOn)
                {
                    transform.FindChild("FPSHUD").gameObject.SetActive(false);
                }
                else
                {
                    transform.FindChild("FPSHUD").gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion
}
