/*
 * Stores one record under "Presentation.WindowMessagePresent" with four string fields, and does
 * all storage through a static connector that Initializer installs. Initializer also builds the
 * name-to-type map, which every instance shares through Fields. Each property reads or writes its
 * own value under a string key from that map. Get keeps a cached record, Create asks the connector
 * for a fresh one, and Clear removes an instance.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowMessagePresentModel : Model {
    private static AnimalDatabaseConnector sConnector;
    /// <summary>
    /// One static map is shared by every instance. Each property's key string must match one of its
    /// entries.
    /// </summary>
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowMessagePresentModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowMessagePresent";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      lFields.Add("Mc", typeof(string));
      lFields.Add("Message1Text", typeof(string));
      lFields.Add("Message2Text", typeof(string));
      lFields.Add("TutorialArrow1", typeof(string));
      sFields = lFields;

      sConnector.RegisterModel<PresentationWindowMessagePresentModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    /// <summary>
    /// Keys dereferences sConnector directly, so it throws NullReferenceException until Initializer
    /// has run. TableExists, NotifyAll and Truncate behave the same way.
    /// </summary>
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      // Removes this object through the connector. The cached sInstance is left as it is, so Get()
      // with its default argument can still return this object until Get(false) or Initializer
      // replaces the cache.
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowMessagePresentModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowMessagePresentModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowMessagePresentModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    public string Mc {
      get { return getData<string>("Mc"); }
      set { setData("Mc", value); }
    }
    public string Message1Text {
      get { return getData<string>("Message1Text"); }
      set { setData("Message1Text", value); }
    }
    public string Message2Text {
      get { return getData<string>("Message2Text"); }
      set { setData("Message2Text", value); }
    }
    public string TutorialArrow1 {
      get { return getData<string>("TutorialArrow1"); }
      set { setData("TutorialArrow1", value); }
    }

    public static PresentationWindowMessagePresentModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<PresentationWindowMessagePresentModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowMessagePresentModel Create() {
      // When no connector has been installed, this returns null instead of throwing. Unlike Get,
      // it does not store the new object in sInstance.
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowMessagePresentModel>();
    }
  }
}
