/*
 * Animates a SunShafts image effect from EnvironmentGator data while the first pro module flag is
 * set. ShaftsInit, run from Start, finds the effect and sets the initial sun source and targets.
 * WexChanges picks intensity and threshold targets for clear or overcast weather. Each frame, the
 * update eases the effect toward those targets and swaps the sun source once intensity is low.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class EGPro_Features : MonoBehaviour {
  private EnvironmentGator accessEG;
  public SunShafts shafts;
  private float intensityMulTarget; private Color ThresholdTarget;
  private float intensityMulti = 1.0f;
 
  
  void Start () {
    accessEG = transform.GetComponent<EnvironmentGator>();
	if(accessEG.EGProModulesState[0])
	{
	  ShaftsInit();
	}
  }
  
  void Update() {
    if(accessEG.EGProModulesState[0])
	{
	  EGPro_Shafts();
	}
  }
  
  // Internal Processes
  private void EGPro_Shafts() {
    if(accessEG.ShaftColorFromDirLight)
	  shafts.sunColor = accessEG.DirLightColor_Output;
	// Lerping by deltaTime closes roughly that fraction of the remaining gap each frame (about
	// 1/60 at 60 fps), giving an easing rather than a fixed-length fade.
	shafts.sunThreshold = Color.Lerp(shafts.sunThreshold, ThresholdTarget, 1.0f*Time.deltaTime);
	if(accessEG.ShaftIntenUseCurve) {
	  intensityMulti = Mathf.Lerp(intensityMulti, intensityMulTarget, 1.0f*Time.deltaTime);
	  shafts.sunShaftIntensity = accessEG.ShaftsIntensityCurve.Evaluate(accessEG.TimeRampModifierUniversal)*intensityMulti;
	  // Swapping the source only at or below 0.02 intensity keeps the jump between satellites from
	  // being visible.
	  if(shafts.sunShaftIntensity <= 0.02f) {
	    ShaftsChangeSunTransform();
	  }
	}
  }
  private void ShaftsChangeSunTransform() {
    if( accessEG._tod == EnvironmentGator.TimeOfDay.Night || 
	    accessEG._tod == EnvironmentGator.TimeOfDay.Evening ||
		accessEG._tod == EnvironmentGator.TimeOfDay.SunSet)
		shafts.sunTransform = accessEG.Satellites[1].transform;
	else shafts.sunTransform = accessEG.Satellites[0].transform;
  }
  
  private void EGPro_GlobalFog(){}
  private void EGPro_ToneMap(){}
  
  // External Calls
  
  public void ShaftsInit()
  {
    if(shafts == null)
	  shafts = accessEG.Cameras[0].GetComponent<SunShafts>();
	if(accessEG._tod == EnvironmentGator.TimeOfDay.Night || 
	    accessEG._tod == EnvironmentGator.TimeOfDay.Evening )
		shafts.sunTransform = accessEG.Satellites[1].transform;
	else shafts.sunTransform = accessEG.Satellites[0].transform;
	WexChanges();
  }
  
  /// <summary>
  /// Only sets targets; the per-frame update then eases threshold and intensity toward them.
  /// </summary>
  public void WexChanges() {
    if(accessEG.CheckForClearWeather()) {
	  intensityMulTarget = 1.0f;
	  ThresholdTarget = accessEG.SunThreshold_Clear;
	} else {
	  intensityMulTarget = accessEG.ShaftsOvctBoost;
	  ThresholdTarget = accessEG.SunThreshold_Ovc;
	}
  }
}
