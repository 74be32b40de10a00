/*
 * Saves a PNG of what this object's camera sees each time takeScreenshot is set, at the screen
 * size read in Start. LateUpdate takes the shot and then clears the flag, so one request makes one
 * file. The camera renders into a temporary RenderTexture, its pixels are read into a Texture2D
 * and encoded, and the file is written under Screenshots in the data path.
 */
using System;
using System.IO;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	public int resWidth;
	public int resHeight;

	public bool takeScreenshot = false;
	
	void Start()
	{
		resWidth = Screen.width;
		resHeight = Screen.height;
	}
	
	public static string ScreenShotName(int width, int height) {
		// For example, 1920 by 1080 gives screenshot_1920x1080_ followed by the local time to the
		// second, so two shots taken in the same second get the same name.
		return string.Format("screenshot_{0}x{1}_{2}.png",
		                     width, height,
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}
	
	public static string ScreenShotNameAndPath(int width, int height) {
		return string.Format("{0}/Screenshots/{1}",
		                     Application.dataPath,
		                     ScreenShotName(width, height));
	}
	
	private void LateUpdate() {
		if (takeScreenshot) {
			TakeScreenshotFromCamera();
			
			takeScreenshot = false;
		}
	}

	private void TakeScreenshotFromApplication() {
		Application.CaptureScreenshot(ScreenShotName(resWidth, resHeight));
	}

	private void TakeScreenshotFromCamera() {
		Camera camera = GetComponent<Camera>();
		RenderTexture renderTexture = new RenderTexture(resWidth, resHeight, 24);
		camera.targetTexture = renderTexture;

		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		camera.Render();
		RenderTexture.active = renderTexture;

		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		
		// Clears the camera target and the active render texture before destroying it, so the
		// camera renders to the screen again.
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(renderTexture);
		
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		string filename = ScreenShotNameAndPath(resWidth, resHeight);
		System.IO.File.WriteAllBytes(filename, bytes);
		Debug.Log(string.Format("Took screenshot to: {0}", filename));
	}
}
