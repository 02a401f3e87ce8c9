/*
 * Checks the ambience audio in three areas. The first is how the two sources A and B crossfade on
 * weather changes and at dusk. The second is how zone messages sent to EnvGat flip and reset that
 * fade. The third is which snapshots and weights the ambience and weather mixers receive. Weather
 * changes go through WeatherTests.ChangeTo, and each step runs enough frames for a fade to settle
 * before volumes are compared.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    public class AudioTests
    {
        /// <summary>
        /// These getters fetch on every access, so after h is replaced by a new Harness they point
        /// at the new scene's objects.
        /// </summary>
        static EnvironmentGator Env { get { return Harness.Get<EnvironmentGator>("EnvGat"); } }
        static AtmosGator Atmos { get { return Harness.Get<AtmosGator>("EnvGat"); } }
        static AudioSource A { get { return Harness.Get<AudioSource>("EnvG_AudioSource_A"); } }
        static AudioSource B { get { return Harness.Get<AudioSource>("EnvG_AudioSource_B"); } }

        [Fact]
        public void AmbienceCrossfadesOnWeatherChangesAndAtDusk()
        {
            // After 400 frames the day clip plays on A at full volume. A change to light rain then
            // fades into B over the next 800 frames and leaves A stopped.
            Harness h = new Harness(2).Run("frames 400");
            Assert.StartsWith("Day", A.clip.name);
            Assert.True(A.isPlaying);
            Assert.Equal(1f, A.volume);
            Assert.Equal(0f, B.volume);

            WeatherTests.ChangeTo(h, AtmosGator.WeatherStatuses.lightRain);
            h.Run("frames 800");
            Assert.Equal("LightRain", B.clip.name);
            Assert.Equal(1f, B.volume);
            Assert.False(A.isPlaying);

            h = new Harness(2);
            // Setting _startAt to 18 before any frame runs starts the clock near dusk. A still
            // holds a day clip at 500 frames, and by 800 frames the ambience has faded to a night
            // clip on B.
            Env._startAt = 18f;
            h.Run("frames 500");
            Assert.StartsWith("Day", A.clip.name);
            h.Run("frames 300");
            Assert.StartsWith("Night", B.clip.name);
            Assert.True(B.isPlaying);
            Assert.Equal(0f, A.volume);
        }

        [Fact]
        public void ZoneCallsMixAndResetTheAmbience()
        {
            Harness h = new Harness(2).Run("frames 400");
            EGSoundsManager sounds = Harness.Get<EGSoundsManager>("EnvGat");
            // CheckEGAZ 2 sets the fade direction to A-to-B. MixZoneTransition followed by another
            // CheckEGAZ turns it back and leaves B at full volume.
            h.Run("send EnvGat CheckEGAZ 2", "frames 200");
            Assert.True(sounds.AtoB);
            h.Run("send EnvGat MixZoneTransition", "send EnvGat CheckEGAZ 2", "frames 400");
            Assert.False(sounds.AtoB);
            Assert.Equal(1f, B.volume);

            // A reset silences A and marks a first run. The mark clears within 400 frames, as A
            // returns to full volume.
            h.Run("send EnvGat ResetAudioManager true");
            Assert.Equal(0f, A.volume);
            Assert.True(sounds.IsFirstRun);
            h.Run("frames 400");
            Assert.False(sounds.IsFirstRun);
            Assert.Equal(1f, A.volume);

            // After the reset the next change fades from A into B again.
            WeatherTests.ChangeTo(h, AtmosGator.WeatherStatuses.heavyRain);
            h.Run("frames 800");
            Assert.Equal("HeavyRain", B.clip.name);
            Assert.Equal(1f, B.volume);
        }

        [Fact]
        public void AudioZonesSendTheirDayAndNightWeights()
        {
            Harness h = new Harness(2).Run("frames 100");
            AudioMixer ambience = Harness.Get<AmbienceAudioGator>("EnvGat").AmbienceMixer;
            Assert.Equal("EGAZContainer", Harness.Find("EGAudioZone_Forest").transform.parent.name);
            Assert.Empty(ambience.Weights);
            // The weights stay empty until the camera moves 60 units along x into the zone. By day
            // the zone sends 0.7, 0.3, 0 with Birds first; at 22 h, after key T, it sends 0, 0.2,
            // 0.8.
            h.Run("move Main Camera 60 0 0", "frames 2");
            Assert.Equal(new[] { 0.7f, 0.3f, 0f }, ambience.Weights);
            Assert.Equal("Birds", ambience.Current[0].name);
            Env.HookTimeAt = 22f;
            h.Run("key T", "frames 2");
            Assert.Equal(new[] { 0f, 0.2f, 0.8f }, ambience.Weights);
        }

        [Fact]
        public void WeatherMixerFollowsStartChangesAndHookUps()
        {
            Harness h = new Harness(2).Run("frames 2");
            AudioMixer weather = Harness.Get<AmbienceAudioGator>("EnvGat").WeatherMixer;
            Assert.Equal("clear", weather.Current[0].name);
            h.Run("key W");
            Assert.Equal("overcast", weather.Current[0].name);
            // Key W moves the weather mixer from clear to overcast. After WeatherNow is set
            // directly, key T carries heavySnow to the mixer.
            Atmos.WeatherNow = AtmosGator.WeatherStatuses.heavySnow;
            h.Run("key T");
            Assert.Equal("heavySnow", weather.Current[0].name);
        }
    }
}
