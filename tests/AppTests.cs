/*
 * Drives the app's scenes through Harness command scripts and checks the results: camera poses,
 * image alphas, active flags, materials, component switches and the host's output lines. The
 * commands used are frames, press, drag, pinch, gyro and move. Each test builds a Harness and
 * calls Run on it more than once, so later asserts see the state that earlier commands left
 * behind. Run returns the harness, so construction and the first commands can be chained. Objects
 * are found by their scene names through the static Harness.Find and Harness.Get.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AppTests
    {
        /// <summary>
        /// Looked up again on each use rather than cached, so it reads whichever object is named
        /// Main Camera at the moment it is called.
        /// </summary>
        static Transform Cam { get { return Harness.Find("Main Camera").transform; } }

        [Fact]
        public void OneFingerDragTurnsTheViewFromItsStartPose()
        {
            // The stub screen is 1920×1080, so 960 540 is its centre. A drag of half the width to
            // the right takes the yaw from 160° to 115°. A drag up by half the height brings the
            // pitch to 330° (that is −30°) and leaves the yaw at 115°.
            Harness h = new Harness(1).Run("frames 1");
            Assert.Equal(160f, Cam.eulerAngles.y, 2);
            h.Run("drag 960 540 1920 540");
            Assert.Equal(115f, Cam.eulerAngles.y, 2);
            h.Run("drag 960 540 960 0");
            Assert.Equal(330f, Cam.eulerAngles.x, 2);
            Assert.Equal(115f, Cam.eulerAngles.y, 2);
        }

        [Fact]
        public void PinchZoomsWithinItsLimits()
        {
            // The first pinch leaves the field of view at 110°. Pinching in from 400 to 100 lifts
            // it to exactly 130 and pinching out from 100 to 2000 drops it to exactly 30, so both
            // are clamped limits. In orthographic mode the same pinch-in gives a size of 155 and
            // the pinch-out stops at 0.1.
            Harness h = new Harness(1).Run("frames 1", "pinch 400 300 1");
            Camera cam = Harness.Get<Camera>("Main Camera");
            Assert.Equal(110f, cam.fieldOfView, 2);
            h.Run("pinch 400 100");
            Assert.Equal(130f, cam.fieldOfView);
            h.Run("pinch 100 2000");
            Assert.Equal(30f, cam.fieldOfView);
            cam.orthographic = true;
            h.Run("pinch 400 100");
            Assert.Equal(155f, cam.orthographicSize, 2);
            h.Run("pinch 100 2000");
            Assert.Equal(0.1f, cam.orthographicSize, 3);
        }

        [Fact]
        public void GyroAttitudeTurnsTheCameraUnderItsParent()
        {
            // Attitude (0,0,0,1) is the identity rotation, yet the local angles read (0,0,180), so
            // a 180° roll is added on top. The quaternion (0,0.7071068,0,0.7071068) is 90° about y
            // and gives (0,90,180) with that same roll.
            Harness h = new Harness(1).Run("press MenuButton", "press GyroButton", "gyro 0 0 0 1");
            Transform gyro = Harness.Find("GyroCamera").transform;
            Assert.Equal("CamParent", gyro.parent.name);
            Assert.Equal(new Vector3(0, 0, 180), gyro.localEulerAngles);
            h.Run("gyro 0 0.7071068 0 0.7071068");
            Assert.Equal(new Vector3(0, 90, 180), gyro.localEulerAngles);
            Assert.True(Input.gyro.enabled);
        }

        [Fact]
        public void MenuFadesInAndSwitchesPanels()
        {
            // The first 150 frames fade the EVRARA image in while the map-select button stays
            // fully transparent. The next 150 frames hide that image, clear the logo background
            // and bring the button to full opacity.
            Harness h = new Harness(0).Run("frames 150");
            Assert.True(Harness.Get<Image>("EVRARA Image").color.a > 0.9f);
            Assert.Equal(0f, Harness.Get<Image>("MapSelectButton").color.a);
            h.Run("frames 150");
            Assert.False(Harness.Find("EVRARA Image").activeSelf);
            Assert.True(Harness.Get<Image>("LogoBackground").color.a <= 0f);
            Assert.True(Harness.Get<Image>("MapSelectButton").color.a >= 1f);
            Assert.False(Harness.Get<Image>("Map1").enabled);

            // The map images are enabled one after another. 24 frames after the press only Map1 is
            // on; 36 more frames reach Map4, and Map1 is then more opaque than Map4 because it
            // began fading earlier.
            h.Run("press MapSelectButton", "frames 24");
            Assert.False(Harness.Find("GameModeButtons").activeSelf);
            Assert.True(Harness.Get<Image>("Map1").enabled);
            Assert.False(Harness.Get<Image>("Map2").enabled);
            h.Run("frames 36");
            Assert.True(Harness.Get<Image>("Map4").enabled);
            Assert.True(Harness.Get<Image>("Map1").color.a > Harness.Get<Image>("Map4").color.a);

            h.Run("press BackButton");
            Assert.True(Harness.Find("GameModeButtons").activeSelf);
            Assert.False(Harness.Find("MapSelectButtons").activeSelf);
            h.Run("press AuthorsButton");
            Assert.True(Harness.Find("AuthorsPanel").activeSelf);
            Assert.False(Harness.Find("GameModeButtons").activeSelf);
            // The exit button ends in Application.Quit, which in the stub sets Host.QuitRequested.
            h.Run("press AuthorsBackButton", "press ExitButton");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void PanoramaAndParentChangesComeAfterTheirDelay()
        {
            // The swap to Panorama3 lands after frame 6 and by frame 14 after the press. Hiding
            // and showing the panorama set also complete within 14 frames.
            Harness h = new Harness(1).Run("frames 1", "press Panoram3", "frames 6");
            Assert.Equal("Panorama1", Harness.Get<Renderer>("Sphere").material.name);
            h.Run("frames 8");
            Assert.Equal("Panorama3", Harness.Get<Renderer>("Sphere").material.name);
            h.Run("press MenuButton", "press HidePanoramsButton", "frames 14");
            Assert.False(Harness.Find("Panorams").activeSelf);
            h.Run("press ShowPanoramsButton", "frames 14");
            Assert.True(Harness.Find("Panorams").activeSelf);
        }

        [Fact]
        public void InfoPanelOpensAfterItsDelayAndClosesAtOnce()
        {
            // The panel is still closed 20 frames after the press and open by frame 35. Opening it
            // hides Panorams and Options, disables Obrot and enables Blur on the camera. The exit
            // button undoes all of this without waiting a frame.
            Harness h = new Harness(1).Run("frames 1", "press InfoButton", "frames 20");
            Assert.False(Harness.Find("InfoPanel").activeSelf);
            h.Run("frames 15");
            Assert.True(Harness.Find("InfoPanel").activeSelf);
            Assert.False(Harness.Find("Panorams").activeSelf);
            Assert.False(Harness.Find("Options").activeSelf);
            Assert.False(Harness.Get<Obrot>("Main Camera").enabled);
            Assert.True(Harness.Get<UnityStandardAssets.ImageEffects.Blur>("Main Camera").enabled);
            h.Run("press ExitInfoButton");
            Assert.False(Harness.Find("InfoPanel").activeSelf);
            Assert.True(Harness.Find("Panorams").activeSelf && Harness.Find("Options").activeSelf);
            Assert.True(Harness.Get<Obrot>("Main Camera").enabled);
            Assert.False(Harness.Get<UnityStandardAssets.ImageEffects.Blur>("Main Camera").enabled);
        }

        [Fact]
        public void OptionsToggleObjectsAndLoadScenes()
        {
            Harness h = new Harness(1).Run("frames 1", "press MenuButton");
            Assert.True(Harness.Find("OptionsMenu").activeSelf);
            h.Run("press MenuButton");
            Assert.False(Harness.Find("OptionsMenu").activeSelf);
            h.Run("press MenuButton", "press GyroButton");
            Assert.True(Harness.Find("GyroCamera").activeSelf);
            h.Run("press GyroButton");
            Assert.False(Harness.Find("GyroCamera").activeSelf);
            // Scene loads are applied after the current frame, so frames 1 must run before
            // loadedLevelName changes. A new Harness(1) then starts the main-menu path from a
            // fresh state.
            h.Run("press EnvironmentButton", "frames 1");
            Assert.Equal("Environment", Application.loadedLevelName);
            h = new Harness(1).Run("press MenuButton", "press MainMenuButton", "frames 1");
            Assert.Equal("Menu", Application.loadedLevelName);
            h.Run("frames 1", "press MapSelectButton", "press Map2", "frames 1");
            Assert.Equal("Viewer", Application.loadedLevelName);
        }

        [Fact]
        public void LinkAndAdButtonsHandOnToTheirServices()
        {
            // OpenURL and Advertisement.Show only print through the host in the stubs, so the
            // check looks for their output lines.
            Harness h = new Harness(1).Run("press MenuButton", "press LinkButton", "press AdButton");
            Assert.Contains("OpenURL: https://www.example.com/", h.Output);
            Assert.Contains("Advertisement: an ad was shown", h.Output);
        }

        [Fact]
        public void PlayerReportsCommandsItCannotRunAndGoesOn()
        {
            // Each bad command is reported and the later ones still run. The four cases are an
            // unknown object name, an unknown verb, a non-numeric frame count, and an object that
            // exists but is not an active button.
            Harness h = new Harness(1).Run("press Nothing", "spin 3", "frames x", "press InfoPanel", "frames 1");
            Assert.Contains("cannot run \"press Nothing\": no object named Nothing", h.Output);
            Assert.Contains("unknown command: spin", h.Output);
            Assert.Contains(h.Output, l => l.StartsWith("cannot run \"frames x\""));
            Assert.Contains("InfoPanel is not an active button", h.Output);
        }

        [Fact]
        public void VortexDistortsEachRenderedFrame()
        {
            Harness h = new Harness(1);
            UnityStandardAssets.ImageEffects.Vortex vortex = Harness.Get<UnityStandardAssets.ImageEffects.Vortex>("Main Camera");
            // The angle is set in degrees and reaches the material in radians after one frame: 90°
            // becomes π/2 ≈ 1.5708, matched to 4 decimals.
            vortex.angle = 90f;
            h.Run("frames 1");
            Assert.Equal(Mathf.PI / 2f, vortex.material.GetFloat("_Angle"), 4);
            Assert.Equal(new Color(0.5f, 0.5f, 0.4f, 0.4f), vortex.material.GetColor("_CenterRadius"));
        }

        [Fact]
        public void LogoTurnsAndFliesBackAtItsBounds()
        {
            // After 60 frames the logo is at x = 3 with a 0.5° turn. 240 frames later it lies
            // between 9 and 12.1 with direction.x at −1, so it has reversed at its bound.
            Harness h = new Harness(2).Run("frames 60");
            Transform logo = Harness.Find("EGLogo").transform;
            Assert.Equal(3f, logo.position.x, 1);
            Assert.Equal(0.5f, logo.eulerAngles.z, 2);
            h.Run("frames 240");
            Assert.InRange(logo.position.x, 9f, 12.1f);
            Assert.Equal(-1f, Harness.Get<EGLogo>("EGLogo").direction.x);
        }
    }
}
