/*
 * Unity bridge to an Android Java wrapper class reached through JNI. The static methods forward to
 * static Java methods on one lazily created AndroidJavaClass, and Awake registers this object's
 * name with that class as the callback handler. Callbacks arrive as JSON strings on the Receiver
 * methods. These ask the Java side to build an offer object, copy it into an Offer and raise the
 * matching static event.
 */
using System;
using UnityEngine;

public class MetapsPluginAndroid : MonoBehaviour {

	static AndroidJavaClass factory;

	public static event Action<int, Offer> retrievePoints;
	public static event Action<Offer> finalizeOfferOnError;

	public class Offer {
		public readonly string AppId;
		public readonly string CampaignId;
		public readonly string PackageName;
		public readonly string Scenario;
		public readonly string AppName;
		public readonly int RewardEndUser;
		public readonly int RewardDeveloper;
		public readonly int OfferStatus;

		/// <summary>
		/// Each field takes one JNI call to a getter on the Java offer, made once here so later
		/// reads need no call.
		/// </summary>
		public Offer(AndroidJavaObject androidOffer) {
			AppId = androidOffer.Call<string>("getAppId");
			CampaignId = androidOffer.Call<string>("getCampaignId");
			PackageName = androidOffer.Call<string>("getPackageName");
			Scenario = androidOffer.Call<string>("getScenario");
			AppName = androidOffer.Call<string>("getAppName");
			RewardEndUser = androidOffer.Call<int>("getRewardForUser");
			RewardDeveloper = androidOffer.Call<int>("getRewardForMedia");
			OfferStatus = androidOffer.Call<int>("getStatus");
		}

	}

	static AndroidJavaClass Factory {
		get {
			// The class is created on first use, so no Java class is loaded until a call needs it.
			if (factory == null) {
				Debug.Log("Loading metaps unity wrapper");
				factory = new AndroidJavaClass("net.metaps.sdk.UnityWrapper");
			}
			return factory;
		}
	}
	
	void Awake() {
		// The object is renamed to the type name before registering, so the handler name sent to
		// Java matches it. DontDestroyOnLoad keeps it alive across scene loads, so callbacks still
		// find it.
		gameObject.name = this.GetType().ToString();
		SetCallbackHandler(gameObject.name);
		Debug.Log("Wrapper sends message to " + gameObject.name);
		DontDestroyOnLoad(this);
	}

	static void SetCallbackHandler(string handlerName) {
		Factory.CallStatic("setHandlerName",  new object[] {handlerName});
	}

	public static  int SdkModeProduction() {
		return Factory.CallStatic<int>("getSdkModeProductionValue");
	}

	public static int SdkModeTest() {
		return Factory.CallStatic<int>("getSdkModeTestValue");
	}

	public static void Initialize(string applicationId, bool useReceiver, int mode) {
		Factory.CallStatic("initialize", new object[] {applicationId, useReceiver, mode});
	}

	public static bool IsInitializationFinished() {
		return Factory.CallStatic<bool>("isInitializationFinished");
	}

	public static void LaunchOfferWall(string endUserId, string scenario) {
		Factory.CallStatic("launchOfferWall", new object[] {endUserId, scenario});
	}

	public static void SendAction(string applicationId) {
		Factory.CallStatic("sendAction", new object[] {applicationId});
	}

	public static void RunInstallReport() {
		Factory.CallStatic("runInstallReport");
	}

	public void ReceiverRetrieve(string offerJsonString) {
		// With no subscriber, the JSON is never parsed and no Offer is built.
		if (retrievePoints != null) {
			AndroidJavaObject androidOffers = Factory.CallStatic<AndroidJavaObject>("buildOfferFromJson", offerJsonString);
			Offer offer = new Offer(androidOffers);
			retrievePoints(offer.RewardEndUser, offer);
		}
	}

	public void ReceiverFinalizeOnError(string offerJsonString) {
		if (finalizeOfferOnError != null) {
			AndroidJavaObject androidOffers = Factory.CallStatic<AndroidJavaObject>("buildOfferFromJson", offerJsonString);
			Offer offer = new Offer(androidOffers);
			finalizeOfferOnError(offer);
		}
	}
}
