/*
 * Demo screen for the plugin: Awake subscribes to its two events, Start initializes it in test
 * mode, and OnGUI draws three buttons over a log in which each message is added on top.
 */
using UnityEngine;

public class Sample : MonoBehaviour {

	string applicationId = "YOUR_APPLICATION_ID";
	string endUserId = "testEndUserId";
	string scenario = "testScenario";
	string infoLabel = string.Empty;

	void Start() {

		if (Application.platform == RuntimePlatform.Android) {
			// This attaches the thread to the Java VM before the first JNI call, and only on
			// Android.
			AndroidJNI.AttachCurrentThread();
		}

		writeLog("initialization");
		MetapsPluginAndroid.Initialize(applicationId, true, MetapsPluginAndroid.SdkModeTest());
	}

	void Awake() {
		writeLog("Awake");
		// Unity runs Awake before Start, so both handlers are attached before Initialize is
		// called.
		MetapsPluginAndroid.retrievePoints += MetapsRetrivePoints;
		MetapsPluginAndroid.finalizeOfferOnError += MetapsFinalizeOfferOnError;
	}

	void OnDisable() {
		writeLog("OnDisable");
		MetapsPluginAndroid.retrievePoints -= MetapsRetrivePoints;
		MetapsPluginAndroid.finalizeOfferOnError -= MetapsFinalizeOfferOnError;
	}

	public void MetapsRetrivePoints(int points, MetapsPluginAndroid.Offer offer) {
		writeLog("Points retrieved " + points + " from " + offer.AppName);
	}

	public void MetapsFinalizeOfferOnError(MetapsPluginAndroid.Offer offer) {
		writeLog("Error with " + offer.AppName);
	}

	void writeLog(string log) {
		// The newest entry comes first: after "a" then "b", the label reads b, a newline, then a.
		infoLabel = log + "\n" + infoLabel;
	}

	void OnGUI() {

		GUIStyle titleStyle = new GUIStyle();
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.normal.textColor = Color.white;
		titleStyle.wordWrap = true;

		float vOffset = 60f;
		float width = 300f;
		float height = 40f;
		float y = 50f;
		// This centers a 300-wide column. On a 1080-pixel screen, left is 1080/2 - 150 = 390, and
		// each row sits 60 below the last, starting at y 50.
		float left = Screen.width / 2 - width / 2;

		// title
		GUI.Label(new Rect(left, y, width, height), "Metaps Unity Sample App", titleStyle);
		y += vOffset;

		//button
		if (GUI.Button(new Rect(left, y, width, height), "Launch Offer Wall")) {
			// The offer wall is launched only after the Java side reports that initialization has
			// finished; otherwise a note is logged.
			if (!MetapsPluginAndroid.IsInitializationFinished()) {
				writeLog("Initialization process is not yet finished");
			} else {
				writeLog("Launch Offer Wall");
				MetapsPluginAndroid.LaunchOfferWall(endUserId, scenario);
			}
		}
		y += vOffset;

		if (GUI.Button(new Rect(left, y, width, height), "Send Action")) {
			writeLog("Send Action");
			MetapsPluginAndroid.SendAction(applicationId);
		}
		y += vOffset;

		if (GUI.Button(new Rect(left, y, width, height), "Run Install Report")) {
			writeLog("Run Install Report");
			MetapsPluginAndroid.RunInstallReport();
		}
		y += vOffset;

		//text
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.UpperLeft;
		labelStyle.stretchHeight = true;
		labelStyle.normal.textColor = Color.yellow;
		labelStyle.wordWrap = true;

		GUI.Box(new Rect(left, y, width, height), infoLabel,labelStyle);

		// In Unity, Escape also catches the Android back button, so back quits the app.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
