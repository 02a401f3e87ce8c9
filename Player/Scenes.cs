/*
 * Builds the four scenes by hand in the Host. Register maps build indices 0 to 3 to a name and a
 * builder. Each builder makes the objects, tags, components, materials, curves and gradients that
 * the scripts look up, sets private serialized fields by reflection, and wires buttons to public
 * methods through lambdas. Scene 0 is the menu, 1 the panorama viewer and 2 the environment demo;
 * scene 3 runs the scene 2 builder and then switches its EnvironmentGator to the three-cubemap
 * sky. The helpers at the top keep each setting in a builder to about one line.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Player
{
    /// <summary>
    /// The scenes by build index, as the engine's scene files would hold them: only the objects, names,
    /// tags and components that the scripts look up, and the buttons wired to their public methods.
    /// Art is a blank placeholder.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            // These indices match the ones the menu, viewer and environment buttons load. The 40
            // by 40 texture is added as a resource named stlIco.
            Host.Scenes[0] = ("Menu", BuildMenu);
            Host.Scenes[1] = ("Viewer", BuildViewer);
            Host.Scenes[2] = ("Environment", BuildEnvironment);
            Host.Scenes[3] = ("Environment, cubemap sky", BuildCubemapSky);
            Texture2D icon = new Texture2D(40, 40);
            icon.name = "stlIco";
            Host.AddResource("stlIco", icon);
        }

        /// <summary>
        /// Parents the object before setting its active state. An object made with active false,
        /// such as AuthorsPanel, starts hidden along with everything under it.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.parent = parent;
            g.SetActive(active);
            return g;
        }

        static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }

        /// <summary>Sets a serialized field, private ones included.</summary>
        static void Set(object target, string field, object value)
        {
            // GetField returns null for an unknown name, which makes SetValue throw
            // NullReferenceException. Each name must therefore match a field declared on the
            // target's runtime type.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        static Material Mat(string name, params (string property, object value)[] properties)
        {
            Material m = new Material(name);
            foreach ((string p, object v) in properties)
            {
                // Floats go to SetFloat and colours to SetColor. Any other value is cast to
                // Texture, so a value of some other type throws InvalidCastException.
                if (v is float f) m.SetFloat(p, f);
                else if (v is Color c) m.SetColor(p, c);
                else m.SetTexture(p, (Texture)v);
            }
            return m;
        }

        static T Rendered<T>(GameObject g, Material m) where T : Renderer, new()
        {
            T r = g.AddComponent<T>();
            r.material = m;
            return r;
        }

        static Image Img(string name, Transform parent, float alpha = 1f)
        {
            Image i = Add<Image>(Obj(name, parent));
            i.color = new Color(1, 1, 1, alpha);
            return i;
        }

        static Button Btn(string name, Transform parent, UnityAction onClick)
        {
            Button b = Add<Button>(Obj(name, parent));
            b.onClick.AddListener(onClick);
            return b;
        }

        static Text Txt(string name, Transform parent, string text = "")
        {
            Text t = Add<Text>(Obj(name, parent));
            t.text = text;
            return t;
        }

        static Gradient Grad(params (float time, Color color)[] keys)
        {
            Gradient g = new Gradient();
            // Places colour keys at the given times and holds alpha at 1 across the whole range.
            g.SetKeys(keys.Select(k => new GradientColorKey(k.color, k.time)).ToArray(), new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            return g;
        }

        static AnimationCurve Curve(params float[] timeValue)
        {
            // Takes flat time and value pairs: Curve(0, 0.2, 0.5, 1.3, 1, 0.2) gives keys (0,
            // 0.2), (0.5, 1.3) and (1, 0.2). An odd last number is dropped.
            Keyframe[] keys = new Keyframe[timeValue.Length / 2];
            for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
            return new AnimationCurve(keys);
        }

        // ---------------- 0: the app's menu ----------------
        static void BuildMenu()
        {
            GameObject canvas = Obj("Canvas");
            GameObject controller = Obj("MenuController");
            MenuController menu = Add<MenuController>(controller);
            ChangeScene change = Add<ChangeScene>(controller);

            Image logoParent = Img("LogoBackground", canvas.transform);
            Image logo = Img("EVRARA Image", logoParent.transform);
            GameObject gameModes = Obj("GameModeButtons", canvas.transform);
            GameObject maps = Obj("MapSelectButtons", canvas.transform);
            GameObject authors = Obj("AuthorsPanel", canvas.transform, false);
            Txt("AuthorsText", authors.transform, "Authors");

            // Holds the six images stored in menuButtons: the map select and authors buttons in
            // slots 0 and 1, then the four maps in slots 2 to 5.
            Image[] buttons = new Image[6];
            buttons[0] = Img("MapSelectButton", gameModes.transform, 0f);
            buttons[1] = Img("AuthorsButton", gameModes.transform, 0f);
            Add<Button>(buttons[0].gameObject).onClick.AddListener(menu.MapSelectButton);
            Add<Button>(buttons[1].gameObject).onClick.AddListener(menu.ActiveAuthors);
            Btn("ExitButton", gameModes.transform, menu.ExitGame);
            for (int i = 0; i < 4; i++)
            {
                // Maps 1 to 3 load scene 1 and map 4 loads scene 2. scene is declared inside the
                // loop, so each lambda keeps its own value.
                int scene = i < 3 ? 1 : 2;
                buttons[i + 2] = Img("Map" + (i + 1), maps.transform, 0f);
                Add<Button>(buttons[i + 2].gameObject).onClick.AddListener(() => change.LoadScene(scene));
            }
            // Both back buttons call SettingButton.
            Btn("BackButton", maps.transform, menu.SettingButton);
            Btn("AuthorsBackButton", authors.transform, menu.SettingButton);

            // These names must match MenuController's private fields, as Set requires.
            Set(menu, "gameModeButtons", gameModes);
            Set(menu, "mapSelectButtons", maps);
            Set(menu, "authorsPanel", authors);
            Set(menu, "evraraImage", logo);
            Set(menu, "evraraImageParent", logoParent);
            Set(menu, "menuButtons", buttons);
        }

        // ---------------- 1: the panorama viewer ----------------
        static void BuildViewer()
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            Add<Obrot>(cam);
            // Blur is added disabled, while Obrot and Vortex are enabled.
            Add<Blur>(cam).enabled = false;
            Add<Vortex>(cam);
            // The gyro camera starts inactive; GyroButton hands it to Options.Enable.
            GameObject gyro = Obj("GyroCamera", null, false);
            Add<Camera>(gyro);
            Add<CameraGyroscope>(gyro);

            GameObject sphere = Obj("Sphere");
            // Makes three materials, Panorama1 to Panorama3, each with a 4 by 2 texture in
            // _MainTex. The sphere starts with the first, and PanoramsManager gets all three.
            Material[] panoramas = Enumerable.Range(1, 3).Select(i => Mat("Panorama" + i, ("_MainTex", (object)new Texture2D(4, 2) { name = "Panorama" + i }))).ToArray();
            Rendered<MeshRenderer>(sphere, panoramas[0]);

            GameObject managers = Obj("PanoramsManager");
            PanoramsManager pm = Add<PanoramsManager>(managers);
            pm.sphere = sphere;
            pm.panoramMaterials = panoramas;
            // Camera is a private field on PanoramsManager and on CanvasInfo, so it is set through
            // Set.
            Set(pm, "Camera", cam);
            CanvasInfo info = Add<CanvasInfo>(managers);
            Set(info, "Camera", cam);
            info.canvasEnableTime = 0.5f;
            Options options = Add<Options>(managers);
            ChangeScene change = Add<ChangeScene>(managers);
            URL url = Add<URL>(managers);
            PlayAd ad = Add<PlayAd>(managers);
            Add<ScreenOrientation>(managers);

            GameObject canvas = Obj("Canvas");
            GameObject panorams = Obj("Panorams", canvas.transform);
            for (int i = 0; i < 3; i++)
            {
                // A for loop's variable is shared by every lambda made in it, so capturing i would
                // pass 3 from each button; the copy gives 0, 1 and 2.
                int index = i;
                Btn("Panoram" + (i + 1), panorams.transform, () => pm.ChangePanoram(index));
            }
            GameObject optionsPanel = Obj("Options", canvas.transform);
            // InfoPanel and OptionsMenu start inactive; their buttons hand the panel objects to
            // CanvasInfo and Options.
            GameObject infoPanel = Obj("InfoPanel", canvas.transform, false);
            Txt("InfoText", infoPanel.transform, "About this panorama");
            Btn("ExitInfoButton", infoPanel.transform, () => info.ExitCanvasInfo(infoPanel));
            GameObject optionsMenu = Obj("OptionsMenu", optionsPanel.transform, false);
            Btn("InfoButton", optionsPanel.transform, () => info.EnableCanvasInfo(infoPanel));
            Btn("MenuButton", optionsPanel.transform, () => options.EnableMenu(optionsMenu));
            Btn("GyroButton", optionsMenu.transform, () => options.Enable(gyro));
            Btn("HidePanoramsButton", optionsMenu.transform, () => pm.DisableParent(panorams));
            Btn("ShowPanoramsButton", optionsMenu.transform, () => pm.EnableParent(panorams));
            Btn("LinkButton", optionsMenu.transform, () => url.OpenURL("https://www.example.com/"));
            Btn("AdButton", optionsMenu.transform, ad.ShowAd);
            Btn("MainMenuButton", optionsMenu.transform, () => options.ChangeScene(0));
            Btn("EnvironmentButton", optionsMenu.transform, () => change.LoadScene(2));
        }

        // ---------------- 3: the environment demo under the blended cubemap sky ----------------
        static void BuildCubemapSky()
        {
            // Reuses the scene 2 build, then finds that EnvironmentGator and changes three of its
            // settings. The skybox already fills all three slots, so a three-slot
            // CubeMapColorGrabber finds a cubemap in each.
            BuildEnvironment();
            EnvironmentGator env = UnityEngine.Object.FindObjectOfType<EnvironmentGator>();
            env.SkyBoxMode = EnvironmentGator.SkyBoxModes.Blend3CubeMaps;
            env.FogColorMode = EnvironmentGator.FogColorModes.GrabFromCubeMap;
            env.SBRotSpeed = 6f;
        }

        // ---------------- 2: the environment demo ----------------
        static void BuildEnvironment()
        {
            GameObject envGat = Obj("EnvGat");
            // Satellite.ResetToMidnightPos finds this object by the EnvGat tag. AtmosGator,
            // AmbienceAudioGator and GSpheresGator read EnvironmentGator and AtmosGator from this
            // same object, so those components must stay on it.
            envGat.tag = "EnvGat";
            Transform eg = envGat.transform;
            EnvironmentGator env = Add<EnvironmentGator>(envGat);
            AtmosGator atmos = Add<AtmosGator>(envGat);
            AmbienceAudioGator aag = Add<AmbienceAudioGator>(envGat);
            EGSoundsManager sounds = Add<EGSoundsManager>(envGat);
            Add<EnvG_GUI>(envGat);

            // World geometry, the sky's children, the sun and the moon.
            GameObject geo = Obj("Geo", eg);
            Obj("SOP", geo.transform);
            Obj("Sky", geo.transform);
            Obj("Ground", geo.transform);
            // StarsGator must be a direct child of EnvGat, because its Start reads
            // EnvironmentGator from the parent. Its _TintColor starts at alpha 1, and the fade
            // works from there.
            GameObject stars = Obj("StarsGator", eg);
            Add<StarsGator>(stars);
            Rendered<MeshRenderer>(stars, Mat("Starfield", ("_TintColor", (object)new Color(1, 1, 1, 1))));
            Obj("EGLandScape", eg);
            Add<Text>(Obj("FPSHUD", eg)).text = "FPS 60";
            GameObject sun = Obj("Sun", eg);
            // The sun and the moon differ only in cType and light; the moon's light starts at
            // intensity 0.
            Satellite sunSat = Add<Satellite>(sun);
            sunSat.cType = Satellite.CelestialTypes.TheSun;
            Add<Light>(sun);
            Add<LensFlare>(sun);
            GameObject moon = Obj("Moon", eg);
            Satellite moonSat = Add<Satellite>(moon);
            moonSat.cType = Satellite.CelestialTypes.TheMoon;
            Add<Light>(moon).intensity = 0f;

            Cubemap[] cubemaps =
            {
                new Cubemap("DayCube", 16, new Color(0.45f, 0.65f, 0.95f)),
                new Cubemap("OvercastCube", 16, new Color(0.55f, 0.57f, 0.6f)),
                new Cubemap("NightCube", 16, new Color(0.03f, 0.04f, 0.1f)),
            };
            // The slots hold _Tex day, _Tex2 night and _Tex3 overcast. With _Blend and _BlendC at
            // 0, CubeMapColorGrabber picks the day cube's colour. At _Blend 1 it picks the night
            // cube's colour, and _BlendC then mixes in the overcast cube.
            RenderSettings.skybox = Mat("Skybox", ("_Exposure", (object)1f), ("_AtmosphereThickness", 1f), ("_SunSize", 0.04f), ("_Blend", 0f), ("_BlendC", 0f), ("_Rotation", 0f),
                ("_SkyTint", Color.gray), ("_Tint", Color.gray), ("_Tex", cubemaps[0]), ("_Tex2", cubemaps[2]), ("_Tex3", cubemaps[1]));

            env.GameWorldName = "World";
            env.PresetName = "Demo";
            env.DayCycleInMinutes = 2f;
            env._startAt = 8f;
            env.HookTimeAt = 12f;
            env.SunRise = 0.22f;
            env.MidMorningStart = 0.3f;
            env.SunSet = 0.75f;
            env.EveningStart = 0.8f;
            env.SceneLoadOption = EnvironmentGator.OnSceneLoadOptions.Enabled;
            env.EGState = EnvironmentGator.EGStates.Dev;
            // Lists the sun first, then the moon.
            env.Satellites = new[] { sun.transform, moon.transform };
            env.currentSeason = AtmosGator.Seasons.Summer;
            env.weatherAtStart = AtmosGator.WeatherStatuses.clear;
            env.forecastWeather = AtmosGator.WeatherStatuses.overcast;
            env.wexType = AtmosGator.WeatherEngineTypes.Dyn;
            env.Variability = AtmosGator.WexChangeProbabilities.Medium;
            // Seven gradient flags with the last two off, and four curve flags, all on.
            env.KGActiveGradients = new[] { true, true, true, true, true, false, false };
            env.KGActiveCurves = new[] { true, true, true, true };
            env.LandScape = true;
            env.UseAmbienceAudioGator = true;
            env.StarsGatorOn = true;
            env.ActivateStarfieldGS = true;
            env.EGProFeatsAvail = true;
            env.EGProEnabled = true;
            env.EGProModulesState = new[] { true };
            env.ShaftsOvctBoost = 1.5f;
            env.SunThreshold_Clear = new Color(0.8f, 0.7f, 0.6f);
            env.SunThreshold_Ovc = new Color(0.4f, 0.4f, 0.4f);
            env.TEV_1_IsActive = true;
            // Times are given as hours and minutes: event 1 at 9:00, and event 2 at 6:30 on
            // Mondays only.
            env.TEV_1_hh_mins = new Vector2(9, 0);
            env.TEV_2_IsActive = true;
            env.TEV_2_repm = EnvironmentGator.TEVRepeatModes.SingleDay;
            env.TEV_2_Day = EnvironmentGator.Days.Monday;
            env.TEV_2_hh_mins = new Vector2(6, 30);
            env.RotateSkyBox = true;
            env.FogType = EnvironmentGator.FogTypes.Exp;
            env.FogColorMode = EnvironmentGator.FogColorModes.GrabFromGradient;

            Color night = new Color(0.05f, 0.06f, 0.15f), dawn = new Color(0.9f, 0.5f, 0.3f), day = new Color(1f, 0.96f, 0.85f);
            // Gradient times run from 0 to 1 across the day: night colour at both ends, dawn
            // colour at 0.25 and 0.77, and full day at 0.5.
            env.DirLightsGradient = Grad((0f, night), (0.25f, dawn), (0.5f, day), (0.77f, dawn), (1f, night));
            env.SkyBoxGradient = Grad((0f, night), (0.5f, new Color(0.5f, 0.7f, 1f)), (1f, night));
            env.FogGradient = Grad((0f, night), (0.5f, new Color(0.7f, 0.75f, 0.8f)), (1f, night));
            env.EquatorGradient = Grad((0f, night), (0.5f, new Color(0.6f, 0.6f, 0.55f)), (1f, night));
            env.GSGradientOne = Grad((0f, night), (0.5f, Color.white), (1f, night));
            env.GDomeColliderRadius = 50f;
            env.GDomeGradient = Grad((0f, Color.gray), (0.5f, Color.white), (1f, Color.gray));
            env.HDRCurve = Curve(0f, 0.2f, 0.5f, 1.3f, 1f, 0.2f);
            env.AtmosThickness = Curve(0f, 0.5f, 0.5f, 1f, 1f, 0.5f);
            // Stays at 0 up to 0.22, the SunRise value, peaks at 1 at 0.5, and is 0 again from
            // 0.78. SatLightCurve has the opposite shape: 0.3 at the ends and 0 from 0.25 to 0.75.
            env.SunLightCurve = Curve(0f, 0f, 0.22f, 0f, 0.5f, 1f, 0.78f, 0f, 1f, 0f);
            env.SatLightCurve = Curve(0f, 0.3f, 0.25f, 0f, 0.75f, 0f, 1f, 0.3f);
            env.AmbLightSkyIntCurve = Curve(0f, 0.2f, 0.5f, 1f, 1f, 0.2f);
            // Is 1 at both ends of the day and 0 from 0.3 to 0.75; SkyboxBlendC rises to 0.5 only
            // at midday.
            env.SkyboxBlendAB = Curve(0f, 1f, 0.3f, 0f, 0.75f, 0f, 1f, 1f);
            env.SkyboxBlendC = Curve(0f, 0f, 0.5f, 0.5f, 1f, 0f);
            env.FogClearDensity = Curve(0f, 0.002f, 0.5f, 0.0005f, 1f, 0.002f);
            env.FogOvercastDensity = Curve(0f, 0.004f, 0.5f, 0.002f, 1f, 0.004f);
            env.LFogStartClear = Curve(0f, 50f, 0.5f, 150f, 1f, 50f);
            env.LFogEndClear = Curve(0f, 400f, 0.5f, 900f, 1f, 400f);
            env.LFogStartOvc = Curve(0f, 20f, 0.5f, 60f, 1f, 20f);
            env.LFogEndOvc = Curve(0f, 200f, 0.5f, 400f, 1f, 200f);
            env.ShaftsIntensityCurve = Curve(0f, 0f, 0.2f, 0f, 0.5f, 1.2f, 0.78f, 0f, 1f, 0f);

            // Sky spheres: one cloud layer by day, the starfield sphere and the dome top.
            env.GSLayers = 1;
            // GSLayers is 1, and each GS array holds one entry, which GSpheresGator.Initialize
            // reads at index 0. Cirrus targets alpha 0.6 in clear weather, 0.4 when partly cloudy
            // and 0.1 otherwise. It shows from 25 to 80 % of the day, fades at 0.2 alpha per
            // second, turns 0.5 degrees per second, and takes its colour from GSGradientOne.
            env.GSpheresMaterials = new[] { Mat("GSCirrus", ("_TintColor", (object)Color.clear)) };
            env.GSpheresAlphas = new[] { new Vector3(0.6f, 0.4f, 0.1f) };
            env.GSpheresInOutTimes = new[] { new Vector2(25, 80) };
            env.GSpheresRotations = new[] { Vector3.zero };
            env.GSpheresAlphaSpeeds = new[] { 20f };
            env.GSpheresIDs = new[] { "Cirrus" };
            env.GSpheresActivateByTime = new[] { true };
            env.GSEnableDisable = new[] { true };
            env.GSHasRotation = new[] { true };
            env.GSRotSpeeds = new[] { 0.5f };
            env.GSFineScales = new[] { 2f };
            env.GSUseFixColor = new[] { false };
            env.GSFixColors = new[] { Color.white };
            // Both materials start at alpha 0. GSpheresGator tints them white and sets them to
            // their target alpha when it shows them.
            env.StarfieldGSMat = Mat("StarfieldGS", ("_TintColor", (object)Color.clear));
            env.DomeTopMat = Mat("DomeTop", ("_TintColor", (object)Color.clear));
            // The dome top targets alpha 0 in clear weather, 0.3 when partly cloudy and 0.8
            // otherwise. It sits 40 units up and turns 1 degree per second.
            env.DomeTopAlphas = new Vector3(0f, 0.3f, 0.8f);
            env.DomeTopPosition = new Vector3(0, 40, 0);
            env.DomeTopHasRotation = true;
            env.DomeTopRotSpeed = 1f;

            // The cloud dome.
            GameObject dome = Obj("GDome", eg);
            // The four dome slices start inactive, with their _Tint alpha at 0.
            dome.tag = "GDome";
            Add<DomeGator>(dome);
            Add<SphereCollider>(dome).isTrigger = true;
            foreach (string slice in new[] { "Slice_R1", "Slice_R2", "Slice_R3", "Slice_R1b" })
            {
                GameObject s = Obj(slice, dome.transform, false);
                Add<DomeSlice>(s);
                Rendered<MeshRenderer>(s, Mat(slice, ("_Tint", (object)new Color(1, 1, 1, 0)), ("_Darkness", 0.1f), ("_SpecColor", Color.white)));
            }

            // Precipitation, thunder and wind.
            GameObject elements = Obj("ElementsGator", eg);
            // AtmosGator finds this ElementsGator through FindObjectOfType and passes it the
            // precipitation type every frame.
            Add<ElementsGator>(elements).Ps_MistPrec_Activations = new[] { true, true, true, true };
            GameObject tl = Obj("EGTLSystem", elements.transform);
            EGTLSystem thunder = Add<EGTLSystem>(tl);
            Add<Light>(tl).intensity = 0f;
            Add<AudioSource>(tl);
            // The lightning object starts inactive, and the thunder light starts at intensity 0.
            thunder.TheLightning = Obj("Lightning", tl.transform, false);
            thunder.ThunderLightningMaxLifeTime = 0.5f;
            thunder.Probability = 5;
            thunder.thunderNear_1 = new AudioClip("ThunderNear", 3f);
            thunder.thunderMid_1 = new AudioClip("ThunderMid", 4f);
            thunder.thunderFar_1 = new AudioClip("ThunderFar", 5f);
            foreach (string ps in new[] { "PS_Rain", "PS_Snow" })
            {
                GameObject p = Obj(ps, elements.transform);
                Add<ParticleSystem>(p);
                Rendered<MeshRenderer>(p, Mat(ps, ("_AddNormalMap", (object)0f)));
            }
            GameObject mist = Obj("PS_MistP", elements.transform);
            Add<ParticleSystem>(mist);
            Rendered<MeshRenderer>(mist, Mat("Mist", ("_TintColor", (object)new Color(1, 1, 1, 0.3f))));
            Add<ParticleSystem>(Obj("GroundMist", mist.transform));
            GameObject wind = Obj("EGWindZone", elements.transform);
            Add<WindZone>(wind);
            Add<EGWindZone>(wind).FullAnimation = true;

            // An ambience zone, 60 units east of the world's centre.
            GameObject zone = Obj("EGAudioZone_Forest", eg);
            // Placed 60 units east with a 20-unit trigger radius, the zone spans 40 to 80 on the x
            // axis, so the main camera, left at the origin, starts outside it.
            zone.transform.position = new Vector3(60, 0, 0);
            EGAudioZone az = Add<EGAudioZone>(zone);
            az.ZoneName = "Forest";
            // Three weights each, matched by position to the AmbienceSnapshots array that goes to
            // TransitionToSnapshots.
            az.DaySnapShotsWeights = new[] { 0.7f, 0.3f, 0f };
            az.NiteSnapShotsWeights = new[] { 0f, 0.2f, 0.8f };
            SphereCollider zoneCollider = Add<SphereCollider>(zone);
            zoneCollider.isTrigger = true;
            zoneCollider.radius = 20f;

            // The cloud formation.
            GameObject acf = Obj("ACF_Cumulus", eg);
            // AtmosGator reaches this ACF through atmos.ACF: its gradient through ACFGradient, and
            // its EGClouds children, which it sends Alpha 0, 1 or 2 every frame for clear, partly
            // cloudy or any other weather.
            ACF formation = Add<ACF>(acf);
            formation.CloudsColorGradient = Grad((0f, new Color(0.2f, 0.2f, 0.3f)), (0.3f, new Color(0.9f, 0.6f, 0.5f)), (0.5f, Color.white), (0.7f, new Color(0.9f, 0.6f, 0.5f)), (1f, new Color(0.2f, 0.2f, 0.3f)));
            formation.CloudsBaseColor = new Color(0.6f, 0.6f, 0.65f);
            // OCStart is a child of the formation, placed 500 units west of the origin.
            Obj("OCStart", acf.transform).transform.position = new Vector3(-500, 0, 0);
            GameObject baseCloud = Obj("Cloud_Base", acf.transform);
            baseCloud.transform.position = new Vector3(0, 120, 0);
            Rendered<ParticleRenderer>(baseCloud, Mat("CloudBase", ("_TintColor", (object)new Color(1, 1, 1, 0)), ("_Darkness", 0.3f)));
            Add<ParticleEmitter>(baseCloud);
            Add<SphereCollider>(baseCloud).radius = 10f;
            EGClouds cloud = Add<EGClouds>(baseCloud);
            cloud.CloudType = EGClouds.CloudTypes.Base;
            cloud.CloudPurpose = EGClouds.InGameCloudsFunctions.OverCast;
            cloud._activeDirection = EGClouds.Directions.E;
            cloud.targetRef = eg;
            cloud.IsLoopingOver = true;
            cloud.AlphaSpeed = 300f;
            GameObject perlin = Obj("Cloud_Perlin", acf.transform);
            perlin.transform.position = new Vector3(0, 300, 0);
            Rendered<MeshRenderer>(perlin, Mat("CloudPerlin", ("_TintColor", (object)new Color(1, 1, 1, 0)), ("_Brightness", 6f), ("_Speed", 0f), ("_Darkness", 0.2f),
                ("_SpecColor", Color.white), ("_SpecPow", 10f), ("_BlendTextures", 0f), ("_AddNormalMap", 0f), ("_BumpMap", new Texture2D(4, 4) { name = "CloudNormals" })));
            EGClouds perlinCloud = Add<EGClouds>(perlin);
            perlinCloud.CloudType = EGClouds.CloudTypes.PerlinDomeCloud;
            perlinCloud.CloudPurpose = EGClouds.InGameCloudsFunctions.OverCastL2;
            perlinCloud.HasTL = true;
            perlinCloud.IsSpecPower = true;
            perlinCloud.AlphaSpeed = 300f;
            GameObject volumetric = Obj("Cloud_Volumetric", acf.transform);
            volumetric.transform.position = new Vector3(100, 150, 0);
            Rendered<ParticleRenderer>(volumetric, Mat("CloudVolumetric", ("_TintColor", (object)new Color(1, 1, 1, 0.8f))));
            // Makes eight particles, starting at the cloud's position and each 5 units further
            // east and 40 units higher than the one before, so the eighth sits at 135, 430, 0.
            Add<ParticleEmitter>(volumetric).particles = Enumerable.Range(0, 8).Select(i => new Particle { position = volumetric.transform.position + new Vector3(i * 5, i * 40, 0), color = Color.white }).ToArray();
            EGClouds volCloud = Add<EGClouds>(volumetric);
            volCloud.CloudType = EGClouds.CloudTypes.Volumetric;
            volCloud.CloudPurpose = EGClouds.InGameCloudsFunctions.OverCastL1;

            // Links the formation to AtmosGator, whose Start and Update use it while SimEGClouds
            // is on.
            atmos.ACF = acf;
            atmos.KGGInternal = true;
            // WexType keeps its default, Dyn, so with Medium each time-of-day change starts a
            // weather change whenever Random.value falls below 0.5.
            atmos.wexChangeProbabilty = AtmosGator.WexChangeProbabilities.Medium;
            // Uses the same array as the skybox slots, so SwitchSkyBoxTex(2) puts NightCube into
            // _Tex.
            atmos.SkyBoxCubeMaps = cubemaps;

            // Ambience audio: the two crossfading sources, their clips, and the mixers.
            Add<AudioSource>(Obj("EnvG_AudioSource_A", eg)).loop = true;
            Add<AudioSource>(Obj("EnvG_AudioSource_B", eg)).loop = true;
            // The clips go to EGSoundsManager: day and night clips for two zones, plus clips for
            // light rain, heavy rain and windy snow.
            sounds.DayClip_Z1 = new AudioClip("DayBirds", 60f);
            sounds.DayClip_Z2 = new AudioClip("DayMeadow", 60f);
            sounds.NightClip_Z1 = new AudioClip("NightCrickets", 60f);
            sounds.NightClip_Z2 = new AudioClip("NightOwls", 60f);
            sounds.LightRainClip = new AudioClip("LightRain", 60f);
            sounds.HeavyRainClip = new AudioClip("HeavyRain", 60f);
            sounds.WindySnowyClip = new AudioClip("WindySnow", 60f);
            aag.AmbienceMixer = new AudioMixer("AmbienceMixer", "Birds", "Wind", "Crickets");
            aag.AmbienceSnapshots = aag.AmbienceMixer.Snapshots.ToArray();
            // Names one snapshot after each WeatherStatuses name, so SetWeatherMixerSnapShots
            // finds a snapshot for a name such as overcast. An unknown name finds none, and
            // nothing changes.
            aag.WeatherMixer = new AudioMixer("WeatherMixer", Enum.GetNames(typeof(AtmosGator.WeatherStatuses)));

            // The panel GUI, wired to EnvironmentGator and to its own calls.
            GameObject panelGui = Obj("EGGUI", eg);
            EGGUI gui = Add<EGGUI>(panelGui);
            gui.MainUIColor = gui.MainUIBright = gui.LabelsColor = gui.ValueColor = Color.white;
            GameObject panel = Obj("MainPanel", panelGui.transform);
            gui.MainPanel = panel;
            // Each name is both the Text object's name and a private EGGUI field set through Set;
            // only ClockLabel gets text, CLOCK.
            foreach (string field in new[] { "GUITitle", "Clock", "ClockLabel", "ClockMultiplier", "ToDString", "Season", "WexNow", "Temperature", "TempForecast", "Forecast", "SceneName", "Preset", "SkyBoxmode", "ACFName", "Fog", "DayNightCyclePercentage", "TimeOfDay_InSeconds" })
                Set(gui, field, Txt(field, panel.transform, field == "ClockLabel" ? "CLOCK" : ""));
            // EGGUI keeps the god-mode button, its Text and the load-level button; the input panel
            // buttons call EGGUI's own methods.
            gui.SwitchGodMode = Btn("SwitchGodModeButton", panel.transform, env.SwitchGodMode);
            gui.SwitchGodModeButtonText = Txt("Text", gui.SwitchGodMode.transform);
            // Loads scene 2, the scene this builder makes.
            gui.LoadLevelTestBtn = Btn("LoadLevelTestButton", panel.transform, () => env.EGTestLoadLevel(2));
            Btn("ShowInputButton", panel.transform, gui.ShowInputPanelIfGodMode);
            Btn("InputButton", panel.transform, gui.ShowInputPnl);
            gui.InputPanel = Obj("InputPanel", panel.transform);
            Btn("HideInputButton", gui.InputPanel.transform, gui.HideInputPanel);

            // The main camera carries a collider, for the audio zones.
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            Add<SunShafts>(cam);
            // Gives the camera a radius-1 collider for the audio zones' triggers.
            Add<SphereCollider>(cam).radius = 1f;

            GameObject logo = Obj("EGLogo");
            logo.transform.position = new Vector3(0, 5, 20);
            EGLogo egLogo = Add<EGLogo>(logo);
            // The logo starts at 0, 5, 20 and is set to fly along +x at speed 3.
            egLogo.UfoLogo = true;
            egLogo.direction = Vector3.right;
            egLogo.flySpeed = 3f;

            GameObject demo = Obj("DemoManager");
            Add<DemoManager>(demo);
            // Puts a 120-second clip on the DemoManager's AudioSource.
            Add<AudioSource>(demo).clip = new AudioClip("DemoMusic", 120f);
        }
    }
}
