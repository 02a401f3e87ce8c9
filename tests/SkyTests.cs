/*
 * Tests of the day cycle and sky in scenes 2 and 3. They cover the clock roll-over and its events,
 * and the season's effect on sunrise, sunset and gradient keys. They also check sun and moon
 * placement and lighting, procedural and cubemap skybox values, fog, the time hook, time speed,
 * HUD toggles, star and sky-sphere fading, and the fade-in from black. Several tests set
 * EnvironmentGator fields after building the Harness but before the first frame runs. Where
 * possible, expected values come from the same curves and gradients, evaluated at the time
 * fraction, rather than fixed numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SkyTests
    {
        /// <summary>
        /// Looked up on each use, so it follows the newest Harness.
        /// </summary>
        static EnvironmentGator Env { get { return Harness.Get<EnvironmentGator>("EnvGat"); } }

        [Fact]
        public void TheDayTurnsOverWithItsEvents()
        {
            Harness h = new Harness(2);
            // Starting at 23:00 with the timed events at 00:06 and 00:08 puts both events just
            // after midnight, so they must fire after the new-day event.
            Env._startAt = 23f;
            Env.TEV_1_hh_mins = new Vector2(0, 6);
            Env.TEV_2_hh_mins = new Vector2(0, 8);
            h.Run("frames 5");
            Assert.Equal(EnvironmentGator.TimeOfDay.Evening, Env._tod);
            // 355 more frames carry the clock past midnight to about 00:12; the day becomes
            // Monday, the day count 1 and the time of day Night.
            h.Run("frames 355");
            Assert.Equal(0f, Mathf.Floor(Env._InGameClockHour));
            Assert.InRange(Env._InGameClockMinutes, 11f, 13f);
            Assert.Equal(EnvironmentGator.Days.Monday, Env.Today);
            Assert.Equal(1, Env._DaysCount);
            Assert.Equal(EnvironmentGator.TimeOfDay.Night, Env._tod);
            Assert.Contains("event OnToDChanged", h.Output);
            int newDay = h.Output.IndexOf("event OnNewDay");
            // The index order proves both timed events fire after OnNewDay, and Single proves the
            // first fires just once.
            Assert.True(newDay >= 0 && h.Output.IndexOf("event OnTimedEvent_1") > newDay && h.Output.IndexOf("event OnTimedEvent_2") > newDay);
            Assert.Single(h.Output.Where(l => l == "event OnTimedEvent_1"));
        }

        [Fact]
        public void TheSeasonShiftsSunriseSunsetAndTheKeys()
        {
            Harness h = new Harness(2).Run("frames 1");
            // Each key is checked by its time as a fraction of the day; the default season gives
            // sunrise at 0.20 and sunset at 0.77 of the cycle in seconds.
            float cycle = Env.DayCycleInSeconds;
            Assert.Equal(0.20f * cycle, Env.SunRise, 2);
            Assert.Equal(0.77f * cycle, Env.SunSet, 2);
            Assert.Equal(0.23f, Env.DirLightsGradient.colorKeys[1].time, 3);
            Assert.Equal(0.79f, Env.DirLightsGradient.colorKeys[3].time, 3);
            Assert.Equal(0.20f, Env.SunLightCurve[1].time, 3);
            Assert.Equal(0.28f, Harness.Get<ACF>("ACF_Cumulus").CloudsColorGradient.colorKeys[1].time, 3);

            // A new Harness lets the season be set before the first frame; cycle is reused from
            // the first run, so both runs must share the same cycle length.
            h = new Harness(2);
            Env.currentSeason = AtmosGator.Seasons.Winter;
            h.Run("frames 1");
            Assert.Equal(0.24f * cycle, Env.SunRise, 2);
            Assert.Equal(0.73f * cycle, Env.SunSet, 2);
            Assert.Equal(0.27f, Env.DirLightsGradient.colorKeys[1].time, 3);
        }

        [Fact]
        public void SunAndMoonTurnWithTheTimeAndLightTheScene()
        {
            Harness h = new Harness(2);
            Env._startAt = 12f;
            h.Run("frames 2");
            Transform sun = Harness.Find("Sun").transform, moon = Harness.Find("Moon").transform;
            // Noon is 12/24 = 0.5 of the cycle: the sun points straight down, the moon is below
            // ground, the light is at 1, the flare is at its maximum and the light colour equals
            // the gradient at 0.5.
            Assert.True(sun.forward.y < -0.99f);
            Assert.True(moon.position.y < 0f);
            Assert.Equal(1f, sun.GetComponent<Light>().intensity, 1);
            Assert.Equal(Env.FlareIntensityMax, sun.GetComponent<LensFlare>().brightness, 2);
            Assert.Equal(Env.DirLightsGradient.Evaluate(0.5f).g, Env.DirLightColor_Output.g, 2);

            // 3600 frames move the clock to the opposite side of the cycle, where the sun points
            // up, the moon is above ground and both light and ambient drop near zero.
            h.Run("frames 3600");
            Assert.True(sun.forward.y > 0.99f);
            Assert.True(moon.position.y > 0f);
            Assert.True(sun.GetComponent<Light>().intensity < 0.05f);
            Assert.True(RenderSettings.ambientLight.g < 0.2f);
        }

        [Fact]
        public void ProceduralSkyExposureAndSunSizeFollowTimeAndWeather()
        {
            Harness h = new Harness(2);
            Env._startAt = 12f;
            h.Run("frames 2");
            Material sky = RenderSettings.skybox;
            // Noon exposure is 1.3 with the day sun size and the clear fog curve, all evaluated at
            // 0.5.
            Assert.Equal(1.3f, sky.GetFloat("_Exposure"), 1);
            Assert.Equal(Env.ProcSunSize_Day, sky.GetFloat("_SunSize"), 2);
            Assert.Equal(Env.FogClearDensity.Evaluate(0.5f), RenderSettings.fogDensity, 4);

            Harness.Get<AtmosGator>("EnvGat").WeatherNow = AtmosGator.WeatherStatuses.heavyRain;
            // After T the sky values are read again with the time still at noon, so only the
            // heavy-rain weather differs: exposure drops by HDROvcAtt, the sun disc gets size 0
            // and the overcast fog curve applies.
            h.Run("key T");
            Assert.Equal(1.3f - Env.HDROvcAtt, sky.GetFloat("_Exposure"), 1);
            Assert.Equal(0f, sky.GetFloat("_SunSize"));
            Assert.Equal(Env.FogOvercastDensity.Evaluate(0.5f), RenderSettings.fogDensity, 4);
        }

        [Fact]
        public void BlendedCubemapsTurnTintAndColourTheLinearFog()
        {
            Harness h = new Harness(3);
            // Linear fog makes the fog end distance follow the clear end-distance curve.
            Env.FogType = EnvironmentGator.FogTypes.Linear;
            h.Run("frames 600");
            Material sky = RenderSettings.skybox;
            // t is the shared time fraction; the fog colour is day and night colours lerped by
            // _Blend, then lerped toward the overcast colour by _BlendC. Example: _Blend 0.5 and
            // _BlendC 0 give blue (0.95 + 0.1) / 2 = 0.525.
            float t = Env.TimeRampModifierUniversal;
            Assert.Equal(Env.SkyboxBlendAB.Evaluate(t), sky.GetFloat("_Blend"), 1);
            Assert.True(sky.GetFloat("_Rotation") > 50f);
            Color day = new Color(0.45f, 0.65f, 0.95f), night = new Color(0.03f, 0.04f, 0.1f), ovc = new Color(0.55f, 0.57f, 0.6f);
            Color expected = Color.Lerp(Color.Lerp(day, night, sky.GetFloat("_Blend")), ovc, sky.GetFloat("_BlendC"));
            Assert.Equal(expected.b, RenderSettings.fogColor.b, 3);
            Assert.Equal(expected.r, Env.CubeMapColorOut.r, 3);
            // End distance and tint are checked within a band, 10 units and 0.05, rather than for
            // exact equality.
            Assert.InRange(RenderSettings.fogEndDistance, Env.LFogEndClear.Evaluate(t) - 10f, Env.LFogEndClear.Evaluate(t) + 10f);
            Assert.InRange(sky.GetColor("_Tint").b, Env.SkyBoxGradient.Evaluate(t).b - 0.05f, Env.SkyBoxGradient.Evaluate(t).b + 0.05f);
        }

        [Fact]
        public void TimeHookUpJumpsTheWholeSkyToTheChosenHour()
        {
            // T without a slider change jumps to 12:00; at that hour Dyn is still the default
            // weather engine and the cirrus sphere shows at alpha 0.6.
            Harness h = new Harness(2).Run("frames 5", "key T");
            Assert.Equal(12f, Env._InGameClockHour, 1);
            Assert.True(Harness.Find("Sun").transform.forward.y < -0.99f);
            Assert.Equal(AtmosGator.WeatherEngineTypes.Dyn, Harness.Get<AtmosGator>("EnvGat").WexType);
            Assert.True(Harness.Find("GSphere_Cirrus").activeSelf);
            Assert.Equal(0.6f, Harness.Get<Renderer>("GSphere_Cirrus").material.GetColor("_TintColor").a, 2);

            // Setting the slider to 20 and clicking TimeHookUp moves the clock to 20:00 and the
            // time of day to Evening, with the sun's forward pointing up past 0.4.
            h.Run("key G", "slide 0 20", "click TimeHookUp");
            Assert.Equal(20f, Env._InGameClockHour, 1);
            Assert.Equal(EnvironmentGator.TimeOfDay.Evening, Env._tod);
            Assert.True(Harness.Find("Sun").transform.forward.y > 0.4f);

            // HookTimeAt takes a fractional hour: 6.5 becomes 6:30, the minutes being the fraction
            // times 60.
            Env.HookTimeAt = 6.5f;
            h.Run("key T");
            Assert.Equal(6f, Mathf.Floor(Env._InGameClockHour));
            Assert.InRange(Env._InGameClockMinutes, 30f, 31f);
        }

        [Fact]
        public void RightClickCyclesTheTimeSpeed()
        {
            // Each right click steps the time scale 1, 4, 8 and back to 1, and the debug window
            // shows the current step as "Time: 8x".
            Harness h = new Harness(2).Run("frames 2", "mouse 1");
            Assert.Equal(4f, Time.timeScale);
            h.Run("mouse 1");
            Assert.Equal(8f, Time.timeScale);
            h.Run("key G");
            Assert.Contains("label: Time: 8x ", h.Screen());
            h.Run("mouse 1");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void FKeyTogglesTheFpsHudAndLandScapeShowsTheLandscape()
        {
            Harness h = new Harness(2).Run("frames 2");
            // The FPS HUD starts hidden while the landscape is shown, and F toggles only the HUD.
            Assert.False(Harness.Find("FPSHUD").activeSelf);
            Assert.True(Harness.Find("EGLandScape").activeSelf);
            h.Run("key F");
            Assert.True(Harness.Find("FPSHUD").activeSelf);
            h.Run("key F");
            Assert.False(Harness.Find("FPSHUD").activeSelf);
        }

        [Fact]
        public void StarfieldAndSkySpheresFadeWithTheTimeOfDay()
        {
            Harness h = new Harness(2);
            // At 03:00 the stars are fully visible and the cirrus sphere is transparent; 2100
            // frames later the stars are at 0, the cirrus is above 0.5 and the starfield sphere
            // sits at its minimum alpha.
            Env._startAt = 3f;
            h.Run("frames 5");
            Material stars = Harness.Get<Renderer>("StarsGator").material, cirrus = Harness.Get<Renderer>("GSphere_Cirrus").material;
            Assert.Equal(1f, stars.GetColor("_TintColor").a);
            Assert.Equal(Env.StarfieldGSAlphaMax, Harness.Get<Renderer>("GSphere_Starfield").material.GetColor("_TintColor").a, 2);
            Assert.Equal(0f, cirrus.GetColor("_TintColor").a, 2);
            h.Run("frames 2100");
            Assert.Equal(0f, stars.GetColor("_TintColor").a);
            Assert.True(cirrus.GetColor("_TintColor").a > 0.5f);
            Assert.Equal(Env.StarfieldGSAlphaMin, Harness.Get<Renderer>("GSphere_Starfield").material.GetColor("_TintColor").a, 2);
        }

        [Fact]
        public void TheViewFadesInFromBlack()
        {
            Harness h = new Harness(2).Run("frames 1");
            // The first frame draws a black texture at about 0.9 alpha; within 150 frames
            // CameraFade reaches 0 and no longer draws it.
            Assert.Contains(h.Screen(), l => l.StartsWith("texture: black alpha 0.9"));
            h.Run("frames 150");
            Assert.Equal(0f, Harness.Get<CameraFade>("Main Camera").Alpha);
            Assert.DoesNotContain(h.Screen(), l => l.StartsWith("texture: black"));
        }
    }
}
