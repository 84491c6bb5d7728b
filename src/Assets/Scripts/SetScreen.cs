/*
 * Lowers the full-screen resolution to a 960×640 design size, widened or heightened to match the
 * device aspect ratio, but only when that size is smaller than the device's.
 */
using UnityEngine;

public class SetScreen : MonoBehaviour 
{
	private static SetScreen instance;

	public static SetScreen Instance
	{
		get{ return instance;}
	}

	void Awake ()
	{
		instance = this;
	}

	private int scaleWidth;
	private int scaleHeight;
	public void setDesignContentScale()
	{
		if (scaleWidth == 0 && scaleHeight == 0) {
			int width = Screen.currentResolution.width;
			int height = Screen.currentResolution.height;

	
			int designedWidth = 960;
			int designedHeight = 640;
			
			float designSizeRate = (float)designedWidth / designedHeight;
			float deviceSizeRate = (float)width / height;

			// E.g. 1920×1080: 1.5 < 1.78, so the width becomes floor(640 × 1.778) = 1137. Since
			// 1137/1920 ≈ 0.59 < 1, 1137×640 is stored. A device at or below the design size
			// leaves the fields at zero, so the whole calculation repeats on the next call.
			if (designSizeRate < deviceSizeRate) {
					designedWidth = Mathf.FloorToInt (designedHeight * deviceSizeRate);
			} else if (designSizeRate > deviceSizeRate) {
					designedHeight = Mathf.FloorToInt (designedWidth / deviceSizeRate);
			}
			
			float scaleFactor = 1f * designedWidth / width;
			
			if (scaleFactor < 1) {
					scaleWidth = designedWidth;
					scaleHeight = designedHeight;
			}
		}
		if (scaleWidth > 0 && scaleHeight > 0) {
				// Each call flips the stored width by one: 1137 becomes 1136, and a second call
				// gives 1137 again.
				if (scaleWidth % 2 == 0) {
						scaleWidth++;
				} else {
						scaleWidth--;
				}
				Screen.SetResolution (scaleWidth, scaleHeight, true);
		}        
	}

}
