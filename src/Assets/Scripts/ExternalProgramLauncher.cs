/*
 * Opens fixed web pages in the system browser, one public method per page, and builds a map query
 * from the GPS vector of the current gallery image, read through the static
 * LocalGallery.currentImageDrariTec.
 */
using System.Diagnostics;
using UnityEngine;
using System.Globalization;

public class ExternalProgramLauncher : MonoBehaviour
{
    public LocalGallery localGallery;

    public void OpenWebsiteInBrowser()
    {
        Application.OpenURL("https://vendor.example");
    }

    public void OpenGpsInBrowser()
    {
        // A position of exactly 0,0 is taken as no GPS data, so no page is opened.
        if (LocalGallery.currentImageDrariTec.gpsLongLatAltitude.x == 0 && LocalGallery.currentImageDrariTec.gpsLongLatAltitude.y == 0) { return ; }
        string url = "https://www.google.com/maps?q=N";
        // The sign of x picks E or W, and W gets the absolute value; for example x = -3.5, y =
        // 40.25 gives N40.250000,W3.500000, and an x of exactly 0 takes the W branch.
        if(LocalGallery.currentImageDrariTec.gpsLongLatAltitude.x > 0.0f)
        {
            // Invariant culture keeps a dot as the decimal separator whatever the system locale.
            url += LocalGallery.currentImageDrariTec.gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture) + ",E";
            url += LocalGallery.currentImageDrariTec.gpsLongLatAltitude.x.ToString("F6", CultureInfo.InvariantCulture);
        }
        else
        {
            url += LocalGallery.currentImageDrariTec.gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture) + ",W";
            url += Mathf.Abs(LocalGallery.currentImageDrariTec.gpsLongLatAltitude.x).ToString("F6", CultureInfo.InvariantCulture);
        }
        UnityEngine.Debug.Log("OpenGpsInBrowser. Generated URL: " + url);
        Application.OpenURL(url);
    }

    public void OpenADBWebsiteBrowser()
    {
        Application.OpenURL("https://androidmtk.com/download-minimal-adb-and-fastboot-tool");
    }

    public void OpenStereoAutoAlignWebsiteBrowser()
    {
        Application.OpenURL("https://stereo.jpn.org/stereoautoalign/index_wine.html");
    }

    public void OpenNallicWebsiteInBrowser()
    {
        Application.OpenURL("https://github.example/vr180-converter");
    }

    public void OpenGeneratorDownloadPageInBrowser()
    {
        Application.OpenURL("https://vendor.example/generator.html");
    }
}
