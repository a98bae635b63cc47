// Stand-in for the weather asset's receivers (Weather Maker's configuration script with the project's IntRain and
// IntLightning): keeps what the scripts send to the Weather object; no weather is drawn. The amounts are floats.
using UnityEngine;

namespace DigitalRuby.WeatherMaker {
	public class WeatherMakerConfigurationScript : MonoBehaviour {
		public float rain, lightning, intensity;
		public bool lightningOn;

		public void IntRain(float value) => rain = value;
		public void IntLightning(float value) => lightning = value;
		public void LightningToggleChanged(bool on) => lightningOn = on;
		public void IntensitySliderChanged(float value) => intensity = value;
	}
}
