/*
 * Stores one record under "Presentation.WindowMessageUserLevelupunlock" with two string fields,
 * TutorialArrow1 and UnlockMessage. A static connector installed by Initializer handles storage,
 * key lookup, notification and truncation. Get returns a cached record that is fetched when
 * needed, and Create asks for a new one without caching it.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowMessageUserLevelupunlockModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowMessageUserLevelupunlockModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowMessageUserLevelupunlock";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      // The cache is reset before the new connector is stored. After a re-initialization, Get
      // therefore fetches from the new connector.
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      lFields.Add("TutorialArrow1", typeof(string));
      lFields.Add("UnlockMessage", typeof(string));
      sFields = lFields;

      // Registration happens last, after sFields is already filled. It uses ROOT_KEY and a
      // one-element array holding null.
      sConnector.RegisterModel<PresentationWindowMessageUserLevelupunlockModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    /// <summary>
    /// Uses the static connector without a null check, so it throws if Initializer has not run.
    /// </summary>
    public void Clear(bool pNotify) {
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowMessageUserLevelupunlockModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowMessageUserLevelupunlockModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowMessageUserLevelupunlockModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    public string TutorialArrow1 {
      get { return getData<string>("TutorialArrow1"); }
      set { setData("TutorialArrow1", value); }
    }
    public string UnlockMessage {
      get { return getData<string>("UnlockMessage"); }
      set { setData("UnlockMessage", value); }
    }

    public static PresentationWindowMessageUserLevelupunlockModel Get(bool pCreateIfNotExisting = true) {
      // Without a connector, Get returns the current cache instead of throwing. That cache is null
      // before initialization.
      if(sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          // Repeated Get() calls return the same cached object. Get(false) always queries the
          // connector again and overwrites the cache with the result, even when that result is
          // null.
          sInstance = sConnector.Get<PresentationWindowMessageUserLevelupunlockModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowMessageUserLevelupunlockModel Create() {
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowMessageUserLevelupunlockModel>();
    }
  }
}
