/*
 * Sets up the app once at launch: it fixes the thread culture, logs build and environment details,
 * turns on vsync, stops automatic physics stepping, logs the quality level and then starts the
 * drag-and-drop handler. Update logs the garbage collector mode once, a few frames later.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Rendering;

public class Startup : MonoBehaviour {

	public const int BUNDLE_VERSION_CODE = 11;
	public const string versionDateString = "2025-06-30";
	public FileDragAndDrop fileDragAndDrop;

	// Start is called before the first frame update
	void Start () {
		// Using a fixed en-US culture for new threads keeps number and date formatting independent
		// of the machine's locale.
		CultureInfo newCI = new CultureInfo("en-US");
		CultureInfo.DefaultThreadCurrentCulture = newCI;
		CultureInfo.DefaultThreadCurrentUICulture = newCI;
		
		Debug.Log ("Company: " + Application.companyName);
		Debug.Log ("Product: " + Application.productName);
		Debug.Log ("Version: " + Application.version + " " + BUNDLE_VERSION_CODE + " " + versionDateString);
		Debug.Log ("Date local: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		Debug.Log ("Date  UTC: " + System.TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss"));

		Debug.Log ("Application.dataPath: " + Application.dataPath);
		Debug.Log ("Application.persistentDataPath: " + Application.persistentDataPath);

		QualitySettings.vSyncCount = 1; // Set vSyncCount to 1 so that VSync is enabled.
		Debug.Log ("vSyncCount: " + QualitySettings.vSyncCount);
		// With this off, physics only advances when code calls Physics.Simulate.
		Physics.autoSimulation = false;

		LogQualityLevel();

		// The field must be assigned in the scene, or this throws.
		fileDragAndDrop.Start (); 
	}

    private void Update()
    {
        // Time.frameCount equals 3 on a single frame, so this logs exactly once.
        if (Time.frameCount == 3)
        {
            Debug.Log("Garbage Collector is: " + UnityEngine.Scripting.GarbageCollector.GCMode);
        }
    }

	void LogQualityLevel()
	{
		int to = QualitySettings.GetQualityLevel();
		string toname = QualitySettings.names[to];
		Debug.Log ("Current Quality Level: " + toname);
		toname.Equals("Ultra");

	}
}
