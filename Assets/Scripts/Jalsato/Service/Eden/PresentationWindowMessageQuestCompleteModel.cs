/*
 * Stores one record under "Presentation.WindowMessageQuestComplete" with seven string fields: two
 * messages, two reward texts and two reward icons, plus Mc. Initializer must run first. It sets
 * the connector, builds the field map and registers the model, and every other member depends on
 * that. Property reads and writes pass through getData and setData in the base class, using the
 * connector that DBConnector returns. Get caches one record, while Create builds another without
 * changing that cache.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowMessageQuestCompleteModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowMessageQuestCompleteModel sInstance;

    /// <summary>
    /// This one key is used for RootIdentifier, for registration in Initializer and for the Keys
    /// lookup, so all three refer to the same table.
    /// </summary>
    public static readonly string ROOT_KEY = "Presentation.WindowMessageQuestComplete";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      // Each of the seven names below has a matching property. Every entry is typeof(string),
      // which matches the getData<string> calls, so a name or type change here has to be made in
      // the property as well.
      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      lFields.Add("Mc", typeof(string));
      lFields.Add("Message1Text", typeof(string));
      lFields.Add("Message2Text", typeof(string));
      lFields.Add("Reward1Text", typeof(string));
      lFields.Add("Reward2Text", typeof(string));
      lFields.Add("RewardIcon1", typeof(string));
      lFields.Add("RewardIcon2", typeof(string));
      sFields = lFields;

      sConnector.RegisterModel<PresentationWindowMessageQuestCompleteModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowMessageQuestCompleteModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowMessageQuestCompleteModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowMessageQuestCompleteModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    /// <summary>
    /// Returns the static map itself, not a copy. Any caller that changes it affects every instance
    /// of this model.
    /// </summary>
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
    public string Reward1Text {
      get { return getData<string>("Reward1Text"); }
      set { setData("Reward1Text", value); }
    }
    public string Reward2Text {
      get { return getData<string>("Reward2Text"); }
      set { setData("Reward2Text", value); }
    }
    public string RewardIcon1 {
      get { return getData<string>("RewardIcon1"); }
      set { setData("RewardIcon1", value); }
    }
    public string RewardIcon2 {
      get { return getData<string>("RewardIcon2"); }
      set { setData("RewardIcon2", value); }
    }

    public static PresentationWindowMessageQuestCompleteModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        // The connector is queried only when the cache is empty or the caller passes false. With
        // true and a filled cache, no query happens. With false, the result replaces the cache
        // even when it is null.
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<PresentationWindowMessageQuestCompleteModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowMessageQuestCompleteModel Create() {
      // Returns null when Initializer has not run. Otherwise it hands back the connector's new
      // object, and sInstance stays unchanged.
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowMessageQuestCompleteModel>();
    }
  }
}
