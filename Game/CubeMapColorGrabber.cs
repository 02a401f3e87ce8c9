using UnityEngine;

/// <summary>
/// Picks the colour at one fixed spot of the skybox material's cubemaps: one slot for a static
/// cubemap, two blended by _Blend, a third blended in by _BlendC.
/// </summary>
public class CubeMapColorGrabber {

	private static readonly string[] slotNames = { "_Tex", "_Tex2", "_Tex3" };
	private int slots;

	public bool Initialized { get; private set; }

	public void Initialize(int cubeMapSlots) {
		slots = cubeMapSlots;
		Initialized = true;
	}

	public Color PickColorAtSpot() {
		Material sky = RenderSettings.skybox;
		Color color = ColorAtSpot(sky, 0);
		if (slots >= 2)
			color = Color.Lerp(color, ColorAtSpot(sky, 1), sky.GetFloat("_Blend"));
		if (slots >= 3)
			color = Color.Lerp(color, ColorAtSpot(sky, 2), sky.GetFloat("_BlendC"));
		return color;
	}

	// The spot is the middle of the +X face, on the horizon.
	private Color ColorAtSpot(Material sky, int slot) {
		Cubemap map = sky.GetTexture(slotNames[slot]) as Cubemap;
		if (map == null)
			return Color.black;
		return map.GetPixel(CubemapFace.PositiveX, map.width / 2, map.height / 2);
	}
}
