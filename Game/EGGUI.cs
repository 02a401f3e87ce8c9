/*
 * Drives an on-screen status panel for the environment system. Start fetches the EnvironmentGator
 * and AtmosGator components from the parent object and styles the text fields. While the panel is
 * toggled on with the G key, Update copies clock, time-of-day, season, weather, temperature, scene
 * and feature state into those fields every frame. The public methods at the end only set a flag
 * that Update applies.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class EGGUI : MonoBehaviour {
	/// <summary>
	/// Both are fetched from the parent's components in Start and polled every frame, so this
	/// object must sit under the one that carries them.
	/// </summary>
	private EnvironmentGator accessEnvG;
	private AtmosGator accessAtmosG;
	
	private bool isGuiOn;
	private int hr;
	private int min;
	
	public Font MainUIFont; 
	public Color MainUIColor; 
	public Color MainUIBright; 
	public Color LabelsColor; 
	public Color ValueColor; 
	
	public GameObject MainPanel; 
	public Text GUITitle;
	public Text Clock;
	public Text ClockLabel;
	public Text ClockMultiplier;
	public Text ToDString;
	public Text Season;
	public Text WexNow;
	public Text Temperature;
	public Text TempForecast;
	public Text Forecast;
	public Text SceneName;
	public Text Preset;
	public Text SkyBoxmode;
	public Text ACFName;
	public Text Fog;
	public Text DayNightCyclePercentage;
	public Text TimeOfDay_InSeconds;
	public Button SwitchGodMode;
	public Text SwitchGodModeButtonText;
	public Button LoadLevelTestBtn;
	public GameObject InputPanel;
	public bool ShowInputPanel;
	
	void Start () {
	  accessEnvG = transform.parent.GetComponent<EnvironmentGator>();
	  accessAtmosG = transform.parent.GetComponent<AtmosGator>();
	  
	  GUITitle.text = "Environment Gator " + EnvironmentGator.VersionNumber;
	  GUITitle.color = MainUIColor;
	  GUITitle.font = MainUIFont;
	  
	  ClockLabel.font = MainUIFont; ClockLabel.color = LabelsColor;
	  Clock.color = MainUIBright;
	  ToDString.color = MainUIBright;
	  Season.color = ValueColor;
	  WexNow.color = ValueColor;
	  Forecast.color = ValueColor;
	  Temperature.color = ValueColor;
	  SceneName.color = ValueColor;
	  Preset.color = ValueColor;
	  SkyBoxmode.color = ValueColor;
	  ACFName.color = ValueColor;
	  Fog.color = ValueColor;
	  DayNightCyclePercentage.color = ValueColor;
	  TimeOfDay_InSeconds.color = ValueColor;
	  
	  // Replaces any inspector value with the child named "Text" under the god-mode button; Update
	  // writes the ON/OFF label into it.
	  SwitchGodModeButtonText = SwitchGodMode.transform.FindChild("Text").GetComponent<Text>();
	  
	  // isGuiOn starts false, so the panel stays hidden until the first G press.
	  MainPanel.SetActive(isGuiOn);
	}
	
	
	
	void Update () {
	  if (Input.GetKeyUp (KeyCode.G)) {
		isGuiOn = !isGuiOn;
		MainPanel.SetActive(isGuiOn);
	  }
	  
	  // Fields are refreshed only while the panel is visible; while it is hidden they keep their
	  // last values.
	  if(isGuiOn) {
		// Labels Updates
		hr = (int)accessEnvG._InGameClockHour; min = (int)accessEnvG._InGameClockMinutes;
		if(accessEnvG._TimeMultiplier != null)
		ClockMultiplier.text = accessEnvG._TimeMultiplier.ToString() + "x"; else ClockMultiplier.text = string.Empty;
		// Time() builds the clock text from the hr and min values read just above, so it must run
		// after them. Both are truncated to ints and not padded, so hour 9 and minute 5 show as
		// "9:5".
		Time();
		
		ToDString.text = " TimeOfDay:  " + accessEnvG._DayCurrent.ToString() + " " + accessEnvG._tod.ToString();
		TimeOfDay_InSeconds.text = accessEnvG._TimeOfDay.ToString();
		DayNightCyclePercentage.text = accessEnvG.DayInPercentage.ToString() + " % of Day: # " + accessEnvG._DaysCount.ToString();
		
		Season.text = accessEnvG.currentSeason.ToString().ToUpper(); 
		WexNow.text = accessAtmosG.WeatherNow.ToString().ToUpper();
		// Truncates toward zero, so 21.8 shows as "21°". The forecast text below is set only for
		// aug, dim and stable; any other value leaves the previous text in place.
		Temperature.text = ((int)accessAtmosG.Temperature).ToString()+"°";
	    // aug shows as rising, and dim and stable have their own text.
	    if(accessAtmosG.TempForeCast == AtmosGator.TemperaturesForecast.aug)
			TempForecast.text = "> aug";
		else if(accessAtmosG.TempForeCast == AtmosGator.TemperaturesForecast.dim)
			TempForecast.text = "< dim"; 
		else if(accessAtmosG.TempForeCast == AtmosGator.TemperaturesForecast.stable)
			TempForecast.text = "-- stationary";
			
		Forecast.text = accessAtmosG.WeatherForecast.ToString().ToUpper();
		SceneName.text = "SCENE : " + Application.loadedLevelName;
		Preset.text = "PRESET : " + accessEnvG.PresetName;
		SkyBoxmode.text = "SKYBOX MODE : " + accessEnvG.SkyBoxMode.ToString();
		if(accessAtmosG.SimEGClouds){
	      ACFName.text = "Acf : " + accessAtmosG.ACF.name.Substring(4); 
	    } else 
	      ACFName.text = "Acf : Not in Use ";
		if(accessEnvG.UseFog){
	      Fog.text = "Fog : " + accessEnvG.FogType.ToString(); 
	    } else 
	      Fog.text = "Fog : Not in use ";
		  
		if(accessEnvG.GodModeOn){
		  SwitchGodModeButtonText.text = "GodMode ON";
		} else 
		  SwitchGodModeButtonText.text = "GodMode OFF";
		  
		// The test load button appears only while scene loading is enabled.
		if(accessEnvG.SceneLoadOption == EnvironmentGator.OnSceneLoadOptions.Enabled){
		  LoadLevelTestBtn.gameObject.SetActive(true);
		} else LoadLevelTestBtn.gameObject.SetActive(false);

		// ShowInputPanel is set by the public methods below and takes effect here, on the next
		// frame in which the panel is on.
		if(ShowInputPanel){
		  InputPanel.SetActive(true);
		} else InputPanel.SetActive(false);
	  }
	}
	
	void Time() {
		Clock.text = hr.ToString()+":"+min.ToString();
	}
	
	/// <summary>
	/// Reads god mode only at the moment of the call; a later change of god mode leaves the flag as
	/// it was.
	/// </summary>
	public void ShowInputPanelIfGodMode() {
		if(accessEnvG.GodModeOn)
		  ShowInputPanel = true;
		else ShowInputPanel = false;
	}
	
	public void HideInputPanel() {
		ShowInputPanel = false;
	}
	
	public void ShowInputPnl() {
	    ShowInputPanel = true;
	}
}
