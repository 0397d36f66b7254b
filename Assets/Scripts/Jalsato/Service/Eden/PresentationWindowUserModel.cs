/*
 * Stores one record under "Presentation.WindowUser" with a single string field, UserUpgradeButton.
 * A static connector set by Initializer handles storage, lookups and notification. Get caches the
 * fetched record, and Create returns a separate new one.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowUserModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowUserModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowUser";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      // This is the map's only entry, and its key matches the UserUpgradeButton property.
      lFields.Add("UserUpgradeButton", typeof(string));
      sFields = lFields;

      sConnector.RegisterModel<PresentationWindowUserModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      // Removes this object through the connector without clearing sInstance. It throws if
      // Initializer has not run.
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowUserModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowUserModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowUserModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    public string UserUpgradeButton {
      get { return getData<string>("UserUpgradeButton"); }
      set { setData("UserUpgradeButton", value); }
    }

    public static PresentationWindowUserModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        // Get() reuses the cached object once one has been fetched. Get(false) always re-queries
        // and stores the result, even when it is null.
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<PresentationWindowUserModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowUserModel Create() {
      // Returns null when no connector has been installed, instead of throwing.
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowUserModel>();
    }
  }
}
