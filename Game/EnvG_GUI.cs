/*
 * Draws a draggable debug window over the game that shows the in-game clock, time multiplier,
 * season, temperature with its trend, and current and forecast weather. Debug mode adds the
 * preset, god mode, fog state and warning count. Update reads clock and temperature values from
 * the EnvironmentGator and AtmosGator components on the same object, turns visibility on or off
 * with the G key, and sets the warning flag from totalWarns. OnGUI then lays out the window
 * through doWindow. Its buttons call TimeHookUp and StartWCS on EnvironmentGator.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// EnvGator_GUI: Very basic GUI Overlay for EGA TimeOfDay and Weather States, generally used for Debugging. Access EGA methods just for demo Purposes.
/// </summary>
[ExecuteInEditMode]
public class EnvG_GUI : MonoBehaviour{
	
	public GUISkin GtSkin;
	
	public  bool DebugMode = false;
	
	private EnvironmentGator accessEnvG;
	private AtmosGator accessAtmosG;
	
			// just Csharp Renditions of TimeOfDay/DoubleTime
	private int hr;
	private int min;
	private float timeOfDay;
	private float dayInPercentage;
	private int temperature;
	private string tempForecast = string.Empty;
	/// <summary>
	/// Hour chosen on the slider, kept as a whole number from 1 to 24 and passed to _HookTimeAt
	/// when TimeHookUp is pressed.
	/// </summary>
	private float hookUpTime = 12.0f;
	public  Rect windowRect;
	private Vector2 windowSize;

	private	bool hasActiveWarnings = false;
	public int totalWarns = 0;
	public ArrayList warnings;
	private float warningsShowUpTimer = 0f;
	private bool isGuiOn = true;

	public bool IsGuiOn
	{
		get
		{
			return isGuiOn;
		}
		set
		{
			isGuiOn = value;
		}
	}
	
	void Start(){

		accessEnvG = transform.GetComponent<EnvironmentGator>();
		accessAtmosG = transform.GetComponent<AtmosGator>();
		
				// GUI positions
				windowSize = new Vector2(250,460);
				// Full height is 460 with the debug section shown; OnGUI trims it by 145 when
				// DebugMode is off.
				windowRect = new Rect(10, 20, windowSize.x, windowSize.y);

		// In demo mode the window starts hidden, but the G key can still show it.
		if (accessEnvG.DemoMode)
		{
			isGuiOn = false;
		}
	}
	
	void Update() {
		
		// The casts drop the fraction, so hour 7.9 shows as 7. Minutes are not zero-padded, so
		// five past seven reads "7:5".
		hr = (int)accessEnvG._InGameClockHour;				//just Csharp Renditions of TimeOfDay/DoubleTime for demoPurposes
		min = (int)accessEnvG._InGameClockMinutes;
	
		temperature = (int)accessAtmosG.Temperature;
		
		// If the forecast matches none of the three values, tempForecast keeps its last string.
		if (accessAtmosG.TempForeCast == AtmosGator.TemperaturesForecast.aug) {
			tempForecast = " > aug";
		} else if (accessAtmosG.TempForeCast == AtmosGator.TemperaturesForecast.dim) {
			tempForecast = " < dim";
		} else if (accessAtmosG.TempForeCast == AtmosGator.TemperaturesForecast.stable) {
			tempForecast = " -- stat";
		}

		if(Input.GetKeyUp(KeyCode.G)){
					if (isGuiOn){
						isGuiOn = false;
					}else{
						isGuiOn = true;
					}
		}
		// A zero count also empties the list, so the two stay in step after the count drops back
		// to zero.
		if (totalWarns == 0) {
			hasActiveWarnings = false;
			if(warnings!=null){warnings.Clear();}
		} else {
			hasActiveWarnings = true;
		}
	}


	public bool CheckForWarnings(){
		if (totalWarns == 0) {
			return false;
		} else {
			return true;
		}
	}

	public void ResetWarnings(){
		hasActiveWarnings = false;
		totalWarns = 0;
		if(warnings!=null){warnings.Clear();}

	}

	/// <summary>
	/// The list is created on first use. Adding appends the text and raises the count. Removing
	/// drops the first matching entry and lowers the count.
	/// </summary>
	public void WarningsManager(bool add, String definition){
		if (warnings == null) warnings = new ArrayList ();
		if (add) {
			totalWarns++;
			warnings.Add (definition);
		} else {
			warnings.Remove (definition);
			totalWarns--;
		}

	}
	
	void OnGUI() {

		if (isGuiOn) {														// put together some feedback GUI
			if (!DebugMode) {
					// 460 - 145 = 315 pixels, enough for the time and weather sections only.
					windowRect.height = windowSize.y - 145f;
			} else {
					windowRect.height = windowSize.y;
			}
	    	// GUI.Window returns the rect after any drag, and storing it back keeps the window
	    	// where the user moved it.
	    	windowRect = GUI.Window(0, windowRect, doWindow, "EG GUI " + EnvironmentGator.VersionNumber);
		}
	}

	/// <summary>
	/// Centres the window horizontally and puts its bottom edge at the screen bottom. For example,
	/// a 1920-wide screen and a 250-wide window give x = 835. The rect is changed through ref and
	/// also returned.
	/// </summary>
	private Rect CenterGuiRect(ref Rect winRect){
		winRect.x = (Screen.width - winRect.width)/2;
		winRect.y = (Screen.height - winRect.height);
		return winRect;

	}
	
	void doWindow(int id) {
		GUI.skin = GtSkin;
		
		GUILayout.BeginVertical();
		GUILayout.Space(12);
		
		GUILayout.BeginVertical();																	// TOD GUI
		GUILayout.BeginHorizontal();
		GUILayout.Label("TIME", GUI.skin.GetStyle("CustomLabel"));
		GUILayout.Space (4);
		GUILayout.Label(" " + hr + ":" + min , GUI.skin.GetStyle("ClockStyle"));
		GUILayout.Space (12);
		if (accessEnvG._TimeMultiplier != null) { 
			GUILayout.Label ("Time: " + accessEnvG._TimeMultiplier + "x ", GUI.skin.GetStyle ("GuiMini"));
		} else {
			GUILayout.Label ("Time: 1x.\n(RMB) ", GUI.skin.GetStyle ("GuiMini"));
		}
		GUILayout.EndHorizontal();
		GUILayout.Space (18);
		GUILayout.Label(" TimeOfDay:  " + accessEnvG._DayCurrent+" "+accessEnvG._tod, GUI.skin.GetStyle ("GuiMini"));
		if(DebugMode){
			GUILayout.Label(" "+accessEnvG.DayInPercentage+" % of Day: # " + accessEnvG._DaysCount, GUI.skin.GetStyle ("GuiMini"));
			GUILayout.Label(" TimeOfDay in Secs: " + accessEnvG._TimeOfDay, GUI.skin.GetStyle ("GuiMini"));
		}
		// The slider gives floats, so rounding snaps to whole hours, for example 12.4 becomes 12.
		hookUpTime = GUILayout.HorizontalSlider(hookUpTime,1.0f, 24.0f);
        hookUpTime = Mathf.Round(hookUpTime);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("TimeHookUp")){
            // The hook hour is stored on EnvironmentGator before TimeHookUp is called.
            accessEnvG._HookTimeAt = hookUpTime;

			accessEnvG.TimeHookUp();
		}
		GUILayout.Label("@ "+hookUpTime.ToString());
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();																	// Weather GUI
		GUILayout.Space (8);
		GUILayout.Label("WEATHER", GUI.skin.GetStyle ("CustomLabel"));
		GUILayout.Space (6);
		GUILayout.Label("Season:  " + accessAtmosG.CurrentSeason, GUI.skin.GetStyle ("GuiMini"));
		GUILayout.Label("Temp:  " + temperature +" Celsius"+tempForecast, GUI.skin.GetStyle ("GuiMini"));
		GUILayout.Label("Weather:  " + accessAtmosG.WeatherNow, GUI.skin.GetStyle ("GuiMini"));
		GUILayout.Label("ForeCast:  " + accessAtmosG.WeatherForecast, GUI.skin.GetStyle ("GuiMini"));
		GUILayout.Space (4);
		if(GUILayout.Button("StartWCS")){
			accessEnvG.StartWCS();
		}
		GUILayout.Space (4);

		GUILayout.BeginHorizontal();
		GUILayout.Space (2);
		DebugMode = GUILayout.Toggle(DebugMode,  " DebugMode On/Off");
		GUILayout.Space (3);
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
		
		if (DebugMode) {

			GUILayout.BeginVertical();													//DEBUG GUI						
			GUILayout.Label("INFOS", GUI.skin.GetStyle ("CustomLabel"));


			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical("Box");
			GUILayout.Label("Preset: ", GUI.skin.GetStyle ("GuiMini"));
			GUILayout.Label(accessEnvG.PresetName);

			GUILayout.EndVertical();

			GUILayout.EndHorizontal();
	  
	  		if (accessEnvG.GodModeOn) {

				GUILayout.Label ("God Mode: ON", GUI.skin.GetStyle ("GuiMini"));
			} else {
				GUILayout.Label ("God Mode: OFF", GUI.skin.GetStyle ("GuiMini"));
	  		}

			if (RenderSettings.fog) 
			{
					GUILayout.Label ("UnityFog : ON. ", GUI.skin.GetStyle ("GuiMini"));
			} 
			else 
			{
					GUILayout.Label ("Fog : OFF", GUI.skin.GetStyle ("GuiMini"));
			}


			if (!hasActiveWarnings) {
					GUILayout.Label ("Warnings : NONE", GUI.skin.GetStyle ("GuiMini"));
			} 
			else  if (hasActiveWarnings)
			{
					GUILayout.Label ("Warnings : " + totalWarns, GUI.skin.GetStyle ("GuiMini"));
			}

	GUILayout.EndVertical ();
		}

		// This reminder shows even when DebugMode is off and the count label is hidden.
		if (hasActiveWarnings) {			
			GUILayout.Label ("CHECK Warnings!!", GUI.skin.GetStyle ("GuiMini"));
		}

		GUILayout.Space (12);
		GUILayout.Label("Press \"G\" to hide GUI.\nLeft Mouse to Drag&Move.", GUI.skin.GetStyle ("CenteredLabels"));
		GUILayout.EndVertical();
		// Make the windows be draggable.
		GUI.DragWindow();
	}
}
