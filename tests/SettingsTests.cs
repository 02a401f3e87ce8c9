/*
 * Tests that drive scene 2 through the Player command loop and check four things: the
 * start-settings XML file, the demo window buttons and music, the debug overlay with its warning
 * count, and the panel. They also check that hour, season and weather carry into the next scene.
 * Each test builds a fresh Harness, which clears the old scene, seeds the random generator and
 * collects every printed line into Output. The test then sends commands such as click, slide, key,
 * press and frames, and reads state back through Screen, Find and Get. Because each Harness
 * rewrites static Host state, the assembly setting beside it runs tests one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Looked up again on each use, so after a new Harness it reaches the component of the
        /// freshly loaded scene rather than a destroyed one.
        /// </summary>
        static EnvironmentGator Env { get { return Harness.Get<EnvironmentGator>("EnvGat"); } }
        /// <summary>
        /// AtmosGator sits on the same EnvGat object as the EnvironmentGator.
        /// </summary>
        static AtmosGator Atmos { get { return Harness.Get<AtmosGator>("EnvGat"); } }

        [Fact]
        public void GenerateWritesTheChosenStartSettingsAndReplacesThem()
        {
            Harness h = new Harness(2);
            string file = Path.Combine(Application.streamingAssetsPath, "EGStartSettings.xml");
            // Deleting first makes the first Generate create the file, so the later "already
            // exist" log can only come from the second Generate.
            if (File.Exists(file)) File.Delete(file);
            // The slider is set to 13.7 but the XML expects 13, so the written start hour is the
            // whole-number part of the slider value.
            h.Run("click Interface", "slide 0 13.7", "click winter", "click Forecast", "click heavyrain", "click Generate");
            string xml = File.ReadAllText(file);
            // Carriage returns are stripped so the multi-line match holds whatever line ending the
            // writer used; the current weather stays clear because only the forecast was picked.
            Assert.Contains("<TimeSettings>\n    <startAt>13</startAt>\n    <season>winter</season>\n  </TimeSettings>", xml.Replace("\r", ""));
            Assert.Contains("<WeatherSettings>\n    <currentWeather>clear</currentWeather>\n    <forecastWeather>heavyrain</forecastWeather>\n    <wexType>dyn</wexType>", xml.Replace("\r", ""));

            // This pass clicks Start Weather before lightsnow, so that choice goes to the current
            // weather while the earlier heavyrain forecast is kept.
            h.Run("slide 0 5", "click spring", "click Start Weather", "click lightsnow", "click Generate");
            xml = File.ReadAllText(file);
            Assert.Contains("<startAt>5</startAt>", xml);
            Assert.Contains("<season>spring</season>", xml);
            Assert.Contains("<currentWeather>lightsnow</currentWeather>", xml);
            Assert.Contains("<forecastWeather>heavyrain</forecastWeather>", xml);
            // Output still holds lines from both Generate clicks, because Run never clears it;
            // only Screen does.
            Assert.Contains("Log: File already exist! Delete and Replace.", h.Output);
        }

        [Fact]
        public void DemoWindowButtonsAndMusic()
        {
            // Two frames let the scene's start-up code run before the screen is read.
            Harness h = new Harness(2).Run("frames 2");
            Assert.Contains("button: Interface", h.Screen());
            h.Run("click Interface", "click stlIco");
            // The icon button is checked by the URL it asks to open, which the host reports as an
            // output line.
            Assert.Contains("OpenURL: http://www.dalvodor.example/", h.Output);
            h.Run("click Hide", "frames 1");
            Assert.Contains("button: Interface", h.Screen());

            // Music is toggled by writing audioOn directly, and each change needs one frame before
            // the manager starts or stops the AudioSource.
            AudioSource music = Harness.Get<AudioSource>("DemoManager");
            Harness.Get<DemoManager>("DemoManager").audioOn = true;
            h.Run("frames 1");
            Assert.True(music.isPlaying);
            Harness.Get<DemoManager>("DemoManager").audioOn = false;
            h.Run("frames 1");
            Assert.False(music.isPlaying);

            h.Run("click Interface", "click Load Level");
            // Load Level switches the loaded level to Viewer.
            Assert.Equal("Viewer", Application.loadedLevelName);
            // A second Harness reloads scene 2, since the previous step left Viewer loaded; Quit
            // is seen through QuitRequested, which each Harness resets to false.
            h = new Harness(2).Run("click Interface", "click Quit");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void DebugOverlayShowsTheStateAndCountsWarnings()
        {
            Harness h = new Harness(2).Run("frames 2");
            // The debug window stays hidden until G is pressed, and G toggles it off again at the
            // end of the test.
            Assert.DoesNotContain(h.Screen(), l => l.StartsWith("window: EG GUI"));
            h.Run("key G");
            var screen = h.Screen();
            Assert.Contains("window: EG GUI 1.0.3.2", screen);
            // The clock is drawn as a label without a prefix, so "label: " is stripped before
            // looking for the hour and minute text " 8:0".
            Assert.Contains(" 8:0", screen.Select(l => l.Replace("label: ", "")));
            Assert.Contains("label: Season:  Summer", screen);
            Assert.Contains("label: Weather:  clear", screen);
            Assert.Contains("label: ForeCast:  overcast", screen);
            Assert.Contains("label: Temp:  29 Celsius < dim", screen);
            // INFOS appears only after DebugMode On/Off is clicked.
            Assert.DoesNotContain("label: INFOS", screen);

            EnvG_GUI gui = Harness.Get<EnvG_GUI>("EnvGat");
            // Two distinct warnings make the count 2; removing one drops totalWarns to 1, and
            // ResetWarnings clears it so the overlay shows NONE after a frame.
            gui.WarningsManager(true, "no fog");
            gui.WarningsManager(true, "no sky");
            h.Run("click DebugMode On/Off");
            screen = h.Screen();
            Assert.Contains("label: INFOS", screen);
            Assert.Contains("label: Warnings : 2", screen);
            Assert.True(gui.CheckForWarnings());
            gui.WarningsManager(false, "no sky");
            Assert.Equal(1, gui.totalWarns);
            gui.ResetWarnings();
            h.Run("frames 1");
            Assert.False(gui.CheckForWarnings());
            Assert.Contains("label: Warnings : NONE", h.Screen());
            h.Run("key G");
            Assert.DoesNotContain(h.Screen(), l => l.StartsWith("window: EG GUI"));
        }

        [Fact]
        public void PanelShowsTheStateAndDrivesGodModeTestLoadAndInput()
        {
            Harness h = new Harness(2).Run("frames 2");
            // MainPanel starts inactive, and the G key is what shows it.
            Assert.False(Harness.Find("MainPanel").activeSelf);
            h.Run("key G");
            var screen = h.Screen();
            Assert.Contains("text Clock: 8:0", screen);
            Assert.Contains("text WexNow: CLEAR", screen);
            Assert.Contains("text Forecast: OVERCAST", screen);
            Assert.Contains("text ACFName: Acf : Cumulus", screen);
            // GodMode starts ON in this scene, and LoadLevelTestButton is active alongside it.
            Assert.Contains("text Text: GodMode ON", screen);
            Assert.True(Harness.Find("LoadLevelTestButton").activeSelf);

            // Each press is followed by a frame so the panel can update before it is checked.
            h.Run("press SwitchGodModeButton", "frames 1");
            Assert.False(Env.GodModeOn);
            Assert.Contains("text Text: GodMode OFF", h.Screen());
            // With GodMode off, ShowInputButton leaves InputPanel hidden; InputButton opens it
            // either way, and turning GodMode back on lets ShowInputButton open it.
            h.Run("press ShowInputButton", "frames 1");
            Assert.False(Harness.Find("InputPanel").activeSelf);
            h.Run("press InputButton", "frames 1");
            Assert.True(Harness.Find("InputPanel").activeSelf);
            h.Run("press HideInputButton", "frames 1");
            Assert.False(Harness.Find("InputPanel").activeSelf);
            h.Run("press SwitchGodModeButton", "press ShowInputButton", "frames 1");
            Assert.True(Harness.Find("InputPanel").activeSelf);

            // After the test level loads and runs two frames, MainPanel is inactive again.
            h.Run("press LoadLevelTestButton", "frames 2");
            Assert.False(Harness.Find("MainPanel").activeSelf);
        }

        [Fact]
        public void TheNextSceneStartsFromTheStoredHourSeasonAndWeather()
        {
            // Five frames give the SceneLoadManager time to exist before the settings are changed.
            Harness h = new Harness(2).Run("frames 5");
            Assert.NotNull(Object.FindObjectOfType<SceneLoadManager>());
            // Fix mode is set so that W moves the lightSnow forecast in as the current weather.
            Atmos.WexType = AtmosGator.WeatherEngineTypes.Fix;
            Atmos.WeatherForecast = AtmosGator.WeatherStatuses.lightSnow;
            Atmos.CurrentSeason = AtmosGator.Seasons.Winter;
            // 600 frames advance the clock before the test load; the values are then read from the
            // SceneLoadManager that survives the load, and the new scene must start from them.
            h.Run("key W", "frames 600", "key G", "press LoadLevelTestButton", "frames 2");
            SceneLoadManager stored = Object.FindObjectOfType<SceneLoadManager>();
            Assert.Equal(10f, stored.startAt, 0);
            Assert.Equal("lightsnow", stored.currentWex);
            Assert.Equal("winter", stored.season);
            Assert.Equal(10f, Env._InGameClockHour, 0);
            Assert.Equal(AtmosGator.WeatherStatuses.lightSnow, Atmos.WeatherNow);
            Assert.Equal(AtmosGator.WeatherStatuses.lightSnow, Atmos.WeatherForecast);
            Assert.Equal(AtmosGator.Seasons.Winter, Atmos.CurrentSeason);
            h.Run("key G", "frames 1");
            Assert.Equal("WINTER", Harness.Get<UnityEngine.UI.Text>("Season").text);
            // Winter must put sunrise later than 0.22 of the cycle, between the default 0.20 and
            // the 0.24 that SkyTests expects for winter.
            Assert.True(Env.SunRise > 0.22f * Env.DayCycleInMinutes * 60f);
            // Exactly one SceneLoadManager may remain after the load, so the carried-over object
            // is not duplicated.
            Assert.Single(Host.Objects().Where(g => g.name == "SceneLoadManager"));
        }
    }
}
