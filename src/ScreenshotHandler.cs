/*
 * Saves a PNG screenshot named with the current local date and time whenever F9 is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScreenshotHandler : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            // The stamp has one-second resolution, so two presses within one second produce the
            // same file name.
            string screenshotFileName = "screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            Application.CaptureScreenshot(screenshotFileName + ".png");
        }
    }
}
