using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WeatherTests
    {
        [Fact]
        public void WeatherChangeMovesTheForecastInAndReachesTheGui()
        {
            Harness h = new Harness(2).Run("frames 10");
            AtmosGator atmos = Harness.Get<AtmosGator>("EnvGat");
            atmos.WexType = AtmosGator.WeatherEngineTypes.Fix;
            h.Run("key W");
            Assert.Equal(AtmosGator.WeatherStatuses.overcast, atmos.WeatherNow);
            Assert.Equal(AtmosGator.TemperaturesForecast.stable, atmos.TempForeCast);
            Assert.Contains("event OnWexChanged", h.Output);
        }
    }
}
