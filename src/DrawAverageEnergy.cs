/*
 * Shows a bar in a mesh's main texture whose color follows a star count and whose filled height is
 * the fraction tyle. It copies the chosen source texture's pixels and makes the rows above the cut
 * transparent.
 */
using UnityEngine;

public class DrawAverageEnergy : MonoSingleton<DrawAverageEnergy> {

	public Texture2D averageBlue;
	public Texture2D averageYellow;
	public Texture2D averageRed;

	public MeshRenderer meshRenderer;

	private Texture2D averageTexture;
	private Texture2D destinationTexture;
	
	void Awake () {
	}

	public void DrawAverage(float tyle, int star){

		switch (star) {
		case 1:
			this.averageTexture = this.averageRed;
			break;
		case 2:
			this.averageTexture = this.averageYellow;
			break;
		case 3:
			this.averageTexture = this.averageBlue;
			break;
		// Any other star value keeps whatever texture was chosen on an earlier call.
		default:break;
		}
		this.destinationTexture = meshRenderer.material.mainTexture as Texture2D;

		tyle = Mathf.Clamp(tyle, 0, 1f);
		// For a 100-pixel-high texture and tyle 0.37, rows 37 to 99 get alpha 0; GetPixels lists
		// rows from the bottom, so the bar fills upward.
		int resultHeight = Mathf.FloorToInt(averageTexture.height * tyle);
		Color[] colors = averageTexture.GetPixels(0);
		for (int y = resultHeight ;y < averageTexture.height; y++)
		{
			for (int x = 0 ; x < averageTexture.width; x ++)
			{
				int index = y * averageTexture.width + x;
				colors[index].a = 0;
			}
		}
		// SetPixels takes the whole array, so the destination must have the same width and height
		// as the source.
		destinationTexture.SetPixels(colors);
		destinationTexture.Apply();
	}
}
