using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
#pragma warning disable 0066
/// <summary>
/// EGSoundsManager crossfades between 2 AudioSource Components in response to many calls, based on Weather and TimeOfDay changes.
/// Action is delegated by EnviroGator in its TimeTicks() method. Extend it freely (that´s why it´s using a Singleton pattern).
/// Remember to set the Prefs in its Inspector!
/// </summary>
public class EGSoundsManager : MonoBehaviour{
	//Subcomponents
	private enum zoneMixStatuses
	{
		Ready,
		Awaiting,
		Start
	}
	    private AtmosGator accessAtmosGatorScript;
	    private EnvironmentGator accessEnvGatorScript;
	
		private AudioSource audioSource_A;		
		private AudioSource audioSource_B;
	
	
		public bool debugAudio = false;
	
		//S announce we are inside an EGA_Zoned environment
		[HideInInspector]
		public  bool UseZones = false;
		private short currentZone;
		private short previousZone;
	
		private bool isChangingWexForSounds = false;
		private bool isChangingTodForSounds = false;
	
	//Prefs
		[HideInInspector]
		public AudioSource ActiveSource;   		// the ActiveSource is the one which is used sounding right now, the action is externally delegated to EGSoundManeger
		[HideInInspector]
		public  AudioClip LightRainClip;
		[HideInInspector]
		public  AudioClip HeavyRainClip;
		[HideInInspector]
		public AudioClip DayClip_Z1;
		[HideInInspector]
		public AudioClip DayClip_Z2;
		[HideInInspector]
		public AudioClip DayClip_Z3;
		[HideInInspector]
		public AudioClip DayClip_Z4;
		[HideInInspector]
		public  AudioClip NightClip_Z1;
		[HideInInspector]
		public AudioClip NightClip_Z2;
		[HideInInspector]
		public AudioClip NightClip_Z3;
		[HideInInspector]
		public AudioClip NightClip_Z4;
		[HideInInspector]
		public AudioClip WindySnowyClip;
	    public AudioClip ActiveClip;                          //  activeClip it´s updated at the end of each mix
	    public float ActiveClipTimer;
		private float preStartTimer;


		[HideInInspector]
		public float DayFadeIn = 0.2f;					   	//time to fade-in Volume
		[HideInInspector]
		public float FadeOutDuringDay = 2.0f;					//time to fade out during the NIGHT
		[HideInInspector]
		public float NightFadeIn = 0.1f;					//time to fade-in Volume
		[HideInInspector]
		public float FadeOutDuringNight = 2.0f;					    //time to fade out during the DAY
		[HideInInspector]
		public float RainFadeIn = 0.08f;					//time to fade-in Volume
		[HideInInspector]
		public float FadeOutDuringRain = 2.0f;					//time to fade out during the WeatherIsClear
		[HideInInspector]
		public float SnowFadeIn = 0.15f;					//time to fade-in Volume
		[HideInInspector]
		public float FadeOutDuringSnow = 2.0f;					//time to fade out during the WeatherIsClear
		[HideInInspector]
		public float MasterAmbVol = 1.0f;				  //max Volume for ambients FX
		public bool AtoB = true;							//announce in which source we are sounding....

		private  bool isFirstRun = true;
		private bool initIsNeeded = true;
	    public bool isTimeToMix = false;
		private bool weatherIsChangedAtStart = false;
		private bool performTimeHookUp;
		private bool isReadyToSwitchClip = true;
	// *AUDIOSTART internal Functions
	    zoneMixStatuses zoneMixStatus = zoneMixStatuses.Start;
		[HideInInspector]
		public  float FadeInSpeed = 0.1f;						  // this is updated before each crossFade in Mix(AudioSource,AudioSource)
		[HideInInspector]
		public  float FadeOutSpeed = 0.1f;						  // it´s Value is defined when choosing the clip to fade in

		public static int EGSoundsMSelectedPanel = 0;

		public bool IsFirstRun{
			get{return isFirstRun;}
			set{isFirstRun = value;}
		}

		public bool PerformTimeHookUp{
			get{return performTimeHookUp;}
			set{performTimeHookUp = value;}
		}
		private int lastDayPercent = -1;
		void OnEnable(){
			EGEventsManager.OnWexChanged += WeatherIsChanged;
		}
		void OnDisable(){
			EGEventsManager.OnWexChanged -= WeatherIsChanged;
		}
		void Awake(){
			audioSource_A = transform.gameObject.transform.Find("EnvG_AudioSource_A").gameObject.GetComponent<AudioSource>();
			audioSource_B = transform.gameObject.transform.Find("EnvG_AudioSource_B").gameObject.GetComponent<AudioSource>();

		}
		void Start(){
	
			accessAtmosGatorScript = transform.GetComponent<AtmosGator>();
			accessEnvGatorScript = transform.GetComponent<EnvironmentGator>();
			if (audioSource_A == null) {
					Debug.LogWarning ("audioSource_A==null");
			}
			if (audioSource_B == null) {
					Debug.LogWarning ("audioSource_B==null");
			}

			audioSource_A.volume = 0;
			audioSource_B.volume = 0;

		}
		void Update() {
			if ((int)accessEnvGatorScript.DayInPercentage != lastDayPercent) {
				lastDayPercent = (int)accessEnvGatorScript.DayInPercentage;
				TimeOfDayIs(lastDayPercent);
			}

			// The prewarm waits more than 1 second and for a defined time of day before loading A,
			// then more than 1.5 seconds before fading it up, so the weather and clock scripts
			// have time to settle first.
			if (isFirstRun){											// Prewarm cycle: audioSource_A is faded in first, audioSource_B is prepared afterwards
				preStartTimer += 1f* Time.deltaTime;
				previousZone = currentZone;

				if(debugAudio) Debug.Log("isFirstRun = "+isFirstRun);
                if (preStartTimer > 1.0f && accessEnvGatorScript._tod != EnvironmentGator.TimeOfDay.Idle)
                {
                    // fixed missing audioSource_A sound at startup by moving the init code inside the fade check if-statement scope. I hope this won´t cause side-effects, but it seems to work fine.
                    if (initIsNeeded)
                    {
                        if (debugAudio) Debug.Log("EGSoundsManager Initialization...");

                                        // pick up audioSource_A and play it for starting
                        ActiveSource = audioSource_A;
                        ChooseFadeInClip(audioSource_A);
                        PlayNextClip(audioSource_A, true);

                                             //update ActiveClip
                        ActiveClip = audioSource_A.clip;
                        ActiveSource = audioSource_A;


                    }
                    if (preStartTimer > 1.5f)
                    {
                        if (debugAudio) Debug.Log("INIT Done!!");


                        initIsNeeded = false;
                        // SetVolume with fadeIn raises the volume by FadeInSpeed per second, e.g.
                        // 0.2 per second at DayFadeIn reaches a MasterAmbVol of 1.0 in about 5
                        // seconds; the loop leaves only once the volume is at least MasterAmbVol.
                        if (audioSource_A.volume < MasterAmbVol)
                        {
                            SetVolume(audioSource_A, MasterAmbVol, true, false);
                        }
                        else
                        {
                            if (debugAudio) Debug.Log("OUT of PREWARM LOOP!!");
                                                
                                                //begin Sequence, choose fadein for audioSource_B
                            ChooseForeCastFadeInClip(audioSource_B);


                            preStartTimer = 0f;
                            // Clearing isFirstRun hands control to the crossfade loop and lets
                            // WeatherIsChanged and TimeOfDayIs set isTimeToMix.
                            isFirstRun = false;                             //this will trigger  Standard Loop
                            if (debugAudio) Debug.Log("isFirstRun = " + isFirstRun);
                            if (weatherIsChangedAtStart) {
                                weatherIsChangedAtStart = false;
                                WeatherIsChanged();
                            }

                        }
                    }
                }

			}
			else{														// --- STANDARD LOOP PERFORMS Audio CROSS FADING
				if(debugAudio) Debug.Log("EGSoundManager Standard Loop. isTimeToMix = "+isTimeToMix);
				if (isTimeToMix){
					if (AtoB) {
	    					Mix (audioSource_A, audioSource_B);											// fadeOuts A && fadeIns B
					} else {
	    						Mix (audioSource_B, audioSource_A);										// fadeOuts B && fadeIns A
					}
				}
			}
		}

		//* *********************** FADE CORE Functions *******************************

		private void ChooseFadeInClip(AudioSource activeSource){
			// isReadyToSwitchClip is never cleared in the shown code, so in practice this guard
			// always passes.
			if(isReadyToSwitchClip){
				if (CheckNoPrecipitations()) {
					// Evening counts as night for clip choice, so night ambience starts before
					// full night.
					if (CheckTimeofDay () == EnvironmentGator.TimeOfDay.Night || CheckTimeofDay () == EnvironmentGator.TimeOfDay.Evening) {					// check DayTime
							FadeInSpeed = NightFadeIn;
							FadeOutSpeed = FadeOutDuringNight;
							activeSource.clip = ChooseNightClip ();			// if we are inside a zoned environment the AudioClips will depend on Zone
				} else {
							FadeInSpeed = DayFadeIn;
							FadeOutSpeed = FadeOutDuringDay;
							activeSource.clip = ChooseDayClip ();				// same for dayClips
					}
		
				} else {
					// If WeatherNow is none of the listed precipitation states, the clip and
					// speeds stay as they were and only the volume is reset to 0.
					if (accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.lightRain) {							// check Weather
	            			FadeInSpeed = RainFadeIn;
	            			FadeOutSpeed = FadeOutDuringRain;
	            			activeSource.clip = LightRainClip;															// Unzoned Environments here
					} else if (accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.heavyRain) {
	            			FadeInSpeed = RainFadeIn;
	            			FadeOutSpeed = FadeOutDuringRain;
	            			activeSource.clip = HeavyRainClip;
					} else if (accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.lightSnow || accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.heavySnow) {
	            			FadeInSpeed = SnowFadeIn;
                            FadeOutSpeed = FadeOutDuringSnow;
	            			activeSource.clip = WindySnowyClip;
					}
				}
				// Every new choice resets the source's volume to 0, so a source that is still
				// sounding is silenced at once.
				SetVolume(activeSource, 0f, false, false);
			}
		}
	private void ChooseForeCastFadeInClip(AudioSource sourceFadingIn){
			if( isReadyToSwitchClip){
		        // This picks by WeatherForecast rather than WeatherNow, so the prepared source
		        // matches the weather that is about to arrive.
		        if (!CheckNoForecastPrecipitations())
		        {
		            if (accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.lightRain)
		            {
		                FadeInSpeed = RainFadeIn;
		                FadeOutSpeed = FadeOutDuringRain;
		                sourceFadingIn.clip = LightRainClip;
		            }
		            else if (accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.heavyRain)
		            {
		                FadeInSpeed = RainFadeIn;
		                FadeOutSpeed = FadeOutDuringRain;
		                sourceFadingIn.clip = HeavyRainClip;
		            }
		            else if (accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.lightSnow || accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.heavySnow){
						FadeInSpeed = SnowFadeIn;
						FadeOutSpeed = FadeOutDuringSnow;
						sourceFadingIn.clip = WindySnowyClip;
					}

		        }
		        else
		        {
		            if (CheckTimeofDay() == EnvironmentGator.TimeOfDay.Night || CheckTimeofDay() == EnvironmentGator.TimeOfDay.Evening) 
					{
		        			FadeInSpeed = NightFadeIn;
		        			FadeOutSpeed = FadeOutDuringNight;
		        			sourceFadingIn.clip = ChooseNightClip();
		        	} 
					else 
					{
		        			FadeInSpeed = DayFadeIn;
		        			FadeOutSpeed = FadeOutDuringDay;
		        			sourceFadingIn.clip = ChooseDayClip();
		        	}
		        }
		        SetVolume(sourceFadingIn, 0, false, false);
			}
		}

		private AudioClip ChooseDayClip(){
			// Zone ids outside 1 to 4, including the starting value 0, fall back to the zone 1
			// clip.
			if (UseZones) {																// check for Zoned Env.
				switch (currentZone) {
				    case 1:
				        return DayClip_Z1;
				    case 2:
				        return DayClip_Z2;
				    case 3:
				        return DayClip_Z3;
				    case 4:
				        return DayClip_Z4;
				    default:
				        return DayClip_Z1;
				}
			} else {																		// just pick up a random one
				 // The integer overload of Random.Range excludes its upper bound, so this yields
				 // only 1 or 2; the default branch is never reached.
				 switch (Random.Range(1, 3))
				 {
				     case 1:
				         return DayClip_Z1;
				     case 2:
				         return DayClip_Z2;
				     default:
				         return DayClip_Z1;
				 }
			}

		}
		private AudioClip ChooseNightClip(){
			if (UseZones) {
				switch (currentZone) {
				    case 1:
				        return NightClip_Z1;
				    case 2:
				        return NightClip_Z2;
				    case 3:
				        return NightClip_Z3;
				    case 4:
				        return NightClip_Z4;
				    default:
				        return NightClip_Z1;
				}
			} else {
				 // As with day clips, only 1 or 2 can come out, so the zone 3 and 4 night clips
				 // are used only with zones on.
				 switch (Random.Range(1, 3))
				 {
				     case 1:
				         return NightClip_Z1;
				     case 2:
				         return NightClip_Z2;
				     default:
				         return NightClip_Z1;
				 }
			}
		}
            // ***** CROSS FADE METHOD ******  //
        private void Mix(AudioSource fromSource, AudioSource toSource){
			if(debugAudio) Debug.Log("Is Mixing");
                // Volume only goes down by FadeOutSpeed per second, e.g. 2.0 silences a full
                // source in half a second; once it reaches zero or below, the source is stopped
                // and pinned to exactly 0.
                if (fromSource.volume > 0)
                {
	                	float fromvol = fromSource.volume;
		                fromvol -= FadeOutSpeed*Time.deltaTime;
		                fromSource.volume = fromvol;
	            } 
				else 
				{
	                fromSource.Stop();
	                SetVolume(fromSource, 0f, false, false);
            	}
            	if (!toSource.isPlaying) toSource.Play();
            	// FadeInSpeed is whatever the last clip choice set, so the fade-in rate follows
            	// the incoming clip type rather than the outgoing one.
            	if (toSource.volume < MasterAmbVol) 
				{
	                toSource.volume += FadeInSpeed*Time.deltaTime;
            	} 
				else 
				{
	                	SetVolume(toSource, MasterAmbVol, false, false);
            	}
	            // Exact float equality is reliable here only because the else-branches clamp with
	            // SetVolume to exactly 0 and MasterAmbVol; a fade that overshoots is snapped, so
	            // the swap fires on the next frame.
	            if (fromSource.volume == 0 && toSource.volume == MasterAmbVol) 
				{
	                // Flipping AtoB makes the source that just faded in the "from" side of the
	                // next mix, so the two sources alternate roles on every completed crossfade.
	                AtoB = !AtoB;
					ActiveSource = toSource;
				//fix for startup 
					ActiveClip = toSource.clip;
					isReadyToSwitchClip = true;
	                // The source that just went silent is loaded right away with the forecast
	                // clip, so the next mix already has something to fade in without waiting for a
	                // new pick.
	                ChooseForeCastFadeInClip(fromSource);

					if (isChangingWexForSounds){
						isChangingWexForSounds = false;
					}
					if (isChangingTodForSounds){
						isChangingTodForSounds = false;
					}

					isTimeToMix = false;
					if (debugAudio) Debug.Log("Mixed Performed >>  - SourceFrom: " + fromSource.name + " - SourceTo: " + toSource.name);
	            }
        	
		}
		/// <summary>
		/// With hasFadeIn the volume rises by only one frame's step per call, so one call does not
		/// reach full volume.
		/// </summary>
		private void PlayNextClip(AudioSource sourceToPlay, bool hasFadeIn){     //overloaded for SoundShot Functions
		       
            if (!sourceToPlay.isPlaying)
            {
                sourceToPlay.Play();
            }
            if (sourceToPlay.volume < MasterAmbVol)

            {
                if (hasFadeIn)
                {
                    float tovol = sourceToPlay.volume;
                    tovol += FadeInSpeed * Time.deltaTime;
                    sourceToPlay.volume = tovol;
                }
                else
                {
                    SetVolume(sourceToPlay, MasterAmbVol, false, false);
                }
            }
        }
		
        private void ActiveClipStop(AudioSource sourceToStop){

				
            if (sourceToStop.volume > 0)
            {
                float hisvol = sourceToStop.volume;
                hisvol -= FadeOutSpeed*Time.deltaTime;
                sourceToStop.volume = hisvol;
            }
            else
            {
                sourceToStop.Stop();
                SetVolume(sourceToStop, 0f, false, false);
            }
        }
       
    	/// <summary>
    	/// With fadeIn or fadeOut set, vol only caps the fade-in and is ignored on fade-out; with
    	/// neither set, the volume jumps straight to vol.
    	/// </summary>
    	private void SetVolume(AudioSource source, float vol, bool fadeIn, bool fadeOut){
			if(fadeIn){
				if(source.volume < vol){
					float sv = source.volume;
					sv += FadeInSpeed*Time.deltaTime;
					source.volume = sv;
				}
				else source.volume = vol;
				
			}
			else if(fadeOut){
				if(source.volume > 0f){
					float sv = source.volume;
					sv -= FadeOutSpeed*Time.deltaTime;
					source.volume = sv;
				}
				else source.volume = 0f;
			}
			else{
				source.volume = vol;
			}
		}
		private EnvironmentGator.TimeOfDay CheckTimeofDay(){
			return accessEnvGatorScript._tod;
		}

		private bool CheckNoPrecipitations(){					// use this for Night/Day clips choice
		    if (accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.clear
		        || accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.partlyCloudy
		        || accessAtmosGatorScript.WeatherNow == AtmosGator.WeatherStatuses.overcast)
		    {
		        return true;
		    }
		    return false;
		}
		private bool CheckNoForecastPrecipitations(){
		    if (accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.clear 
				||accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.partlyCloudy 
				|| accessAtmosGatorScript.WeatherForecast == AtmosGator.WeatherStatuses.overcast)
		    {
		        return true;
		    }
		    return false;
		}
		private void WeatherIsChanged(){
                 //just choose a new one to fade in after activeSource has peaked to its MasterAmbVol value
                if (ActiveSource == audioSource_A)
                {
                    ChooseFadeInClip(audioSource_B);
                }
                else if (ActiveSource == audioSource_B)
                {
                    ChooseFadeInClip(audioSource_A);
                }
            
			// During the prewarm the clip is only prepared, and once A is loaded the change is
			// kept so that the mix starts when the standard loop is running.
			if (!isFirstRun) {
				isTimeToMix = true;
				isChangingWexForSounds = true;
			} else if (!initIsNeeded) {
				weatherIsChangedAtStart = true;
			}
            
		}
	    private void TimeOfDayIs(int dayPercentValue)
	    {
	       // Only these two exact day percentages start a mix; a tick that skips past either value
	       // misses that day/night change.
	       if (dayPercentValue == 23 || dayPercentValue == 84)
	     {
	         if (ActiveSource == audioSource_A)
	         {
	             ChooseFadeInClip(audioSource_B);
	         }
	         else if (ActiveSource == audioSource_B)
	         {
	             ChooseFadeInClip(audioSource_A);
	         }
			if (!isFirstRun) {
				isTimeToMix = true;
				isChangingTodForSounds = true;
			}
	     }
	    }

	    /// <summary>
	    /// ChecK Enviromental Ambience Zone checking into each Zone trigger.
	    /// </summary>
	    /// <param name="id">Identifier.</param>
	    public void CheckEGAZ(int id)
	    {

				if (!isFirstRun) {
					// While isFirstRun holds, the Update prewarm keeps previousZone in step
					// instead, so a zone entered at startup does not count as a change.
					previousZone = currentZone;							// keep track of Zone changes here
				}
				currentZone = (short)id;

				// zoneMixStatus starts as Start and changes only through MixZoneTransition, so
				// zone triggers before that call swap the zone but start no mix.
				switch(zoneMixStatus){
						case zoneMixStatuses.Start:											// startup just op nothing
							break;
						case zoneMixStatuses.Ready:											// Mix at the end of weather and tod changes, wait for ongoing
				if (ActiveSource == audioSource_A) {
				    ChooseFadeInClip (audioSource_B);
				} else if (ActiveSource == audioSource_B) {
				    ChooseFadeInClip (audioSource_A);
				}


							isTimeToMix = true;
							break;
						case zoneMixStatuses.Awaiting:
							break;
				}

				if(debugAudio)Debug.LogWarning("CheckingEGAZ ID: "+id.ToString()+"CurrentZone: "+currentZone.ToString()+"PreviousZone: "+previousZone.ToString());
	    }
		public void MixZoneTransition(){

			if (!isFirstRun) {
				// A weather or time-of-day crossfade in progress makes the zone change wait as
				// Awaiting instead of starting a second mix on top of it.
				if (!isChangingWexForSounds && !isChangingTodForSounds) {
					if (debugAudio)
						Debug.LogWarning ("ZoneMixStatus: " + zoneMixStatus);
					zoneMixStatus = zoneMixStatuses.Ready;
				} else {
					if (debugAudio)
						Debug.LogWarning (zoneMixStatus);
					zoneMixStatus = zoneMixStatuses.Awaiting;
				}
			}
		}

	    /// <summary>
	    /// A partial reset does nothing; only a full reset silences both sources and restarts the
	    /// prewarm sequence in Update.
	    /// </summary>
	    public void ResetAudioManager(bool fullReset){
	        if (fullReset)
	        {
	            audioSource_A.volume = 0;
	            audioSource_B.volume = 0;
	            preStartTimer = 0f;
	            isFirstRun = true;
	            initIsNeeded = true;
	            AtoB = true;
	        }
	    }

} //---------- end class
