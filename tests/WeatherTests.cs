/*
 * Tests of the weather system in scene 2. They cover how a forecast moves in and sets the
 * temperature and its trend, dynamic versus fixed weather, clouds and dome slices, and rain and
 * snow particles. They also cover followed elements, thunder, wind and sun shafts. ChangeTo is the
 * shared way to switch weather: it sets Fix mode and a forecast, then presses W, and the test then
 * runs frames so that fades and particle changes can settle before the checks. A few tests call
 * component methods, the Send command or the EGEventsManager singleton directly to trigger
 * strikes, broadcasts and public calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WeatherTests
    {
        static AtmosGator Atmos { get { return Harness.Get<AtmosGator>("EnvGat"); } }
        static EnvironmentGator Env { get { return Harness.Get<EnvironmentGator>("EnvGat"); } }

        // Sets the forecast and changes the weather to it with the W key.
        internal static void ChangeTo(Harness h, AtmosGator.WeatherStatuses weather)
        {
            // Fix mode is set first so that W brings in the forecast chosen here.
            Atmos.WexType = AtmosGator.WeatherEngineTypes.Fix;
            Atmos.WeatherForecast = weather;
            h.Run("key W");
        }

        [Fact]
        public void WZAndStartWcsMoveTheForecastInWithItsTemperature()
        {
            // With the scene's default forecast, W makes overcast the current weather and fires
            // OnWexChanged.
            Harness h = new Harness(2).Run("frames 5", "key W");
            Assert.Equal(AtmosGator.WeatherStatuses.overcast, Atmos.WeatherNow);
            // The forecast temperature is season entry 0 plus the offset indexed by the forecast's
            // enum value. The trend is aug when that is above the current temperature, dim when
            // below and stable when equal; for example, 25 against 22 gives aug.
            float forecastTemperature = Atmos.SeasonTemperatures[0] + Atmos.WeatherTemperatureOffsets[(int)Atmos.WeatherForecast];
            Assert.Equal(Atmos.SeasonTemperatures[0] + Atmos.WeatherTemperatureOffsets[2], Atmos.Temperature);
            Assert.Equal(forecastTemperature > Atmos.Temperature ? AtmosGator.TemperaturesForecast.aug : forecastTemperature < Atmos.Temperature ? AtmosGator.TemperaturesForecast.dim : AtmosGator.TemperaturesForecast.stable, Atmos.TempForeCast);
            Assert.Contains("event OnWexChanged", h.Output);

            // With GodMode off, W leaves the weather unchanged and Z moves the lightRain forecast
            // in; the trend is then stable because forecast and current weather match.
            Env.GodModeOn = false;
            Atmos.WexType = AtmosGator.WeatherEngineTypes.Fix;
            Atmos.WeatherForecast = AtmosGator.WeatherStatuses.lightRain;
            h.Run("key W");
            Assert.Equal(AtmosGator.WeatherStatuses.overcast, Atmos.WeatherNow);
            h.Run("key Z");
            Assert.Equal(AtmosGator.WeatherStatuses.lightRain, Atmos.WeatherNow);
            Assert.Equal(AtmosGator.TemperaturesForecast.stable, Atmos.TempForeCast);

            // StartWCS in the debug window brings the forecast, here clear, straight in.
            Atmos.WeatherForecast = AtmosGator.WeatherStatuses.clear;
            h.Run("key G", "click StartWCS");
            Assert.Equal(AtmosGator.WeatherStatuses.clear, Atmos.WeatherNow);
        }

        [Fact]
        public void DynamicWeatherChangesWithTheTimeOfDayAndFixNever()
        {
            Harness dyn = new Harness(2);
            // 11.95 hours is 11:57, so with changes set to Always, 30 frames cross noon into
            // AfterNoon; the dynamic run then holds overcast.
            Env._startAt = 11.95f;
            Atmos.wexChangeProbabilty = AtmosGator.WexChangeProbabilities.Always;
            dyn.Run("frames 30");
            Assert.Equal(EnvironmentGator.TimeOfDay.AfterNoon, Env._tod);
            Assert.Equal(AtmosGator.WeatherStatuses.overcast, Atmos.WeatherNow);

            // The second Harness repeats the setup in Fix mode, so the engine type is the only
            // difference and the weather stays clear.
            Harness fix = new Harness(2);
            Env._startAt = 11.95f;
            Atmos.wexChangeProbabilty = AtmosGator.WexChangeProbabilities.Always;
            Atmos.WexType = AtmosGator.WeatherEngineTypes.Fix;
            fix.Run("frames 30");
            Assert.Equal(EnvironmentGator.TimeOfDay.AfterNoon, Env._tod);
            Assert.Equal(AtmosGator.WeatherStatuses.clear, Atmos.WeatherNow);
        }

        [Fact]
        public void CloudsFadeToTheWeatherAndFollowTheirGradient()
        {
            Harness h = new Harness(2).Run("frames 5");
            EGClouds baseCloud = Harness.Get<EGClouds>("Cloud_Base");
            Material baseMat = Harness.Get<ParticleRenderer>("Cloud_Base").material, perlinMat = Harness.Get<Renderer>("Cloud_Perlin").material;
            // The start x is kept to check that the cloud drifts more than 40 units over 300
            // frames.
            float x = baseCloud.transform.position.x;
            // Clear weather leaves the base clouds invisible until overcast fades them in.
            Assert.Equal(0f, baseMat.GetColor("_TintColor").a, 3);
            ChangeTo(h, AtmosGator.WeatherStatuses.overcast);
            h.Run("frames 300");
            Assert.True(baseMat.GetColor("_TintColor").a > 0.05f);
            Assert.True(perlinMat.GetColor("_TintColor").a > 0.05f);
            Assert.True(perlinMat.GetFloat("_BlendTextures") > 0f);
            Assert.True(baseCloud.transform.position.x > x + 40f);
            Assert.InRange(baseCloud.transform.position.y, 119f, 120f);

            // The perlin tint is checked against the cloud gradient at the current fraction of the
            // day, _TimeOfDay over DayCycleInSeconds.
            Color expected = Harness.Get<ACF>("ACF_Cumulus").CloudsColorGradient.Evaluate(Env._TimeOfDay / Env.DayCycleInSeconds);
            Color now = perlinMat.GetColor("_TintColor");
            Assert.Equal(expected.r, now.r, 2);
            Assert.Equal(expected.b, now.b, 2);
        }

        [Fact]
        public void BaseCloudsRespawnOutOfSightAndPerlinCloudsFlashWithThunder()
        {
            // Moving the base cloud to x 760 puts it out of range, and within 3 frames it
            // reappears at negative x.
            Harness h = new Harness(2).Run("frames 5", "move Cloud_Base 760 120 0", "frames 3");
            Assert.True(Harness.Find("Cloud_Base").transform.position.x < 0f);

            Material perlin = Harness.Get<Renderer>("Cloud_Perlin").material;
            h.Run("frames 120");
            // Brightness is sampled before a strike is triggered through the events singleton; 20
            // frames later it must exceed 1.5 times that value, so 1.0 must rise above 1.5.
            float before = perlin.GetFloat("_Brightness");
            EGEventsManager.Instance.TrigTLActive();
            h.Run("frames 20");
            Assert.True(perlin.GetFloat("_Brightness") > before * 1.5f);
        }

        [Fact]
        public void DomeSlicesFollowQualityModeAndFadeWithTheWeather()
        {
            Harness h = new Harness(2);
            DomeGator dome = Harness.Get<DomeGator>("GDome");
            // Medium quality is set before the first frame and leaves exactly 2 of the first 4
            // GDome children active; the collider radius comes from EnvironmentGator.
            dome.GdomeQualityMode = DomeGator.GDomeQualityModes.Medium;
            h.Run("frames 5");
            Assert.Equal(Env.GDomeColliderRadius, Harness.Get<SphereCollider>("GDome").radius);
            Assert.Equal(2, Enumerable.Range(0, 4).Count(i => dome.transform.GetChild(i).gameObject.activeSelf));

            Material slice = Harness.Get<Renderer>("Slice_R1").material;
            ChangeTo(h, AtmosGator.WeatherStatuses.overcast);
            h.Run("frames 300");
            // The overcast slice alpha is kept so that clearing can be checked as falling below
            // half of it, for example 0.4 to under 0.2.
            float up = slice.GetColor("_Tint").a;
            Assert.True(up > 0.3f);
            ChangeTo(h, AtmosGator.WeatherStatuses.clear);
            h.Run("frames 600");
            Assert.True(slice.GetColor("_Tint").a < up / 2f);
        }

        [Fact]
        public void DomeAndCloudPublicCallsDoWhatTheySay()
        {
            // Send calls the named method on the named object: random rotations give Slice_R2 a
            // non-zero z angle, and the reset puts it back at the world origin.
            Harness h = new Harness(2).Run("frames 30", "send GDome RandomSlicesRotations", "send GDome ResetSlicesPositions");
            Transform slice = Harness.Find("Slice_R2").transform;
            Assert.NotEqual(0f, slice.eulerAngles.z);
            Assert.Equal(Vector3.zero, slice.position);
            h.Run("send GDome ActivateSlices false");
            Assert.False(slice.gameObject.activeSelf);

            EGClouds cloud = Harness.Get<EGClouds>("Cloud_Base");
            h.Run("send Cloud_Base SetAltitude 300");
            Assert.Equal(300f, cloud.transform.position.y);
            // Speed must land inside the given 20 to 30 range, the emitter's max size takes the
            // second argument, and SetAlphaTo(1, false) sets the material alpha to 1 before any
            // frame runs.
            cloud.RandomizeSpeed(20f, 30f);
            Assert.InRange(cloud.MovementSpeed, 20f, 30f);
            cloud.SetParticleMinMaxSize(2f, 5f);
            Assert.Equal(5f, Harness.Get<ParticleEmitter>("Cloud_Base").maxSize);
            cloud.SetAlphaTo(1f, false);
            Assert.Equal(1f, Harness.Get<ParticleRenderer>("Cloud_Base").material.color.a);
        }

        [Fact]
        public void RainAndSnowFollowTheWeather()
        {
            Harness h = new Harness(2).Run("frames 5");
            // After 30 frames, light rain has turned on the rain system at emission 100, the
            // thunder system and the LRain wind preset.
            ChangeTo(h, AtmosGator.WeatherStatuses.lightRain);
            h.Run("frames 30");
            ParticleSystem rain = Harness.Get<ParticleSystem>("PS_Rain"), snow = Harness.Get<ParticleSystem>("PS_Snow");
            Assert.True(rain.gameObject.activeSelf && rain.isPlaying);
            Assert.Equal(100f, rain.emissionRate);
            Assert.True(Harness.Find("EGTLSystem").activeSelf);
            Assert.Equal(EGWindZone.WeatherSettings.LRain, Harness.Get<EGWindZone>("EGWindZone").wexSet);

            // Heavy snow turns rain off, snow emission to 150 and the ground mist on; after clear
            // weather and 2000 frames the snow is off and the wind is back to Calm.
            ChangeTo(h, AtmosGator.WeatherStatuses.heavySnow);
            h.Run("frames 200");
            Assert.False(rain.gameObject.activeSelf);
            Assert.Equal(150f, snow.emissionRate);
            Assert.True(Harness.Find("GroundMist").activeSelf);
            Assert.Equal(EGWindZone.WeatherSettings.HSnow, Harness.Get<EGWindZone>("EGWindZone").wexSet);

            ChangeTo(h, AtmosGator.WeatherStatuses.clear);
            h.Run("frames 2000");
            Assert.False(snow.gameObject.activeSelf);
            Assert.Equal(EGWindZone.WeatherSettings.Calm, Harness.Get<EGWindZone>("EGWindZone").wexSet);
        }

        [Fact]
        public void ElementsFollowTheirTargetOrTheBroadcastOne()
        {
            Harness h = new Harness(2);
            ElementsGator elements = Harness.Get<ElementsGator>("ElementsGator");
            // With a target set, 30 frames bring the elements within 0.1 of it.
            elements.TransformToFollow = Harness.Find("EGLogo").transform;
            h.Run("frames 30");
            Assert.True(Vector3.Distance(Harness.Find("EGLogo").transform.position, elements.transform.position) < 0.1f);

            h = new Harness(2);
            elements = Harness.Get<ElementsGator>("ElementsGator");
            // With broadcast on, the target comes from ElementsGatorSetUp on the events singleton,
            // and the elements end up unparented at the target.
            elements.receiveBroadCast = true;
            h.Run("frames 5");
            EGEventsManager.Instance.ElementsGatorSetUp(Harness.Find("EGLogo").transform);
            h.Run("frames 30");
            Assert.Null(elements.transform.parent);
            Assert.True(Vector3.Distance(Harness.Find("EGLogo").transform.position, elements.transform.position) < 0.1f);
        }

        [Fact]
        public void ThunderStrikesAndPicksItsClipByDistance()
        {
            Harness h = new Harness(2).Run("frames 5");
            ChangeTo(h, AtmosGator.WeatherStatuses.heavyRain);
            EGTLSystem thunder = Harness.Get<EGTLSystem>("EGTLSystem");
            // A strike is expected within 420 frames at probability 10. The clip then depends on
            // the distance from the parent: under 550 gives near, under 750 gives mid, otherwise
            // far, so 600 gives ThunderMid.
            thunder.Probability = 10;
            AudioSource audio = thunder.GetComponent<AudioSource>();
            h.Run("frames 420");
            Assert.NotNull(audio.clip);
            float distance = Vector3.Distance(thunder.transform.position, thunder.transform.parent.position);
            string expected = distance < 550f ? "ThunderNear" : distance < 750f ? "ThunderMid" : "ThunderFar";
            Assert.Equal(expected, audio.clip.name);
            Assert.Contains("event OnTLActive", h.Output);

            // With no lightning object and the counter at 0, a forced thunder must still finish
            // and clear GenerateThunder without an exception line in the output.
            thunder.TheLightning = null;
            thunder.GenerateThunder = true;
            thunder.ThunderRandomCounter = 0f;
            h.Run("frames 90");
            Assert.False(thunder.GenerateThunder);
            Assert.DoesNotContain(h.Output, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void WindEasesToThePresetOfTheWeather()
        {
            Harness h = new Harness(2).Run("frames 5");
            ChangeTo(h, AtmosGator.WeatherStatuses.heavySnow);
            WindZone wind = Harness.Get<WindZone>("EGWindZone");
            // After 60 frames the wind is partway, between 0.5 and 4.5; after 1200 more it reaches
            // the heavy-snow preset of 4.6 main and 0.4 turbulence.
            h.Run("frames 60");
            Assert.InRange(wind.windMain, 0.5f, 4.5f);
            h.Run("frames 1200");
            Assert.Equal(4.6f, wind.windMain, 3);
            Assert.Equal(0.4f, wind.windTurbulence, 3);
        }

        [Fact]
        public void SunShaftsFollowTheSunTheWeatherAndTheNight()
        {
            Harness h = new Harness(2).Run("frames 5");
            UnityStandardAssets.ImageEffects.SunShafts shafts = Harness.Get<UnityStandardAssets.ImageEffects.SunShafts>("Main Camera");
            Assert.Equal("Sun", shafts.sunTransform.name);
            ChangeTo(h, AtmosGator.WeatherStatuses.overcast);
            h.Run("frames 400");
            // In overcast weather the shafts take the overcast threshold and the directional
            // light's output colour.
            Assert.Equal(Env.SunThreshold_Ovc.r, shafts.sunThreshold.r, 2);
            Assert.Equal(Env.DirLightColor_Output, shafts.sunColor);

            // The new Harness reloads the scene and takes over Host.Output; h still works because
            // Run only sends commands to the static Player.Program.
            new Harness(2);
            Env._startAt = 23f;
            // At 23:00 the shafts follow the Moon, and 3300 frames later they follow the Sun
            // again.
            h.Run("frames 5");
            Assert.Equal("Moon", Harness.Get<UnityStandardAssets.ImageEffects.SunShafts>("Main Camera").sunTransform.name);
            h.Run("frames 3300");
            Assert.Equal("Sun", Harness.Get<UnityStandardAssets.ImageEffects.SunShafts>("Main Camera").sunTransform.name);
        }
    }
}
