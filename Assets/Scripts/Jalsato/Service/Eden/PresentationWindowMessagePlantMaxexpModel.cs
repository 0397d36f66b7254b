/*
 * Stores one record of typed values under the key "Presentation.WindowMessagePlantMaxexp", and
 * every read, write, lookup and removal goes through a static connector shared by all instances.
 * Initializer must run before anything else: it saves the connector, builds the map of field names
 * to types, and registers the model. The static members Keys, TableExists, NotifyAll and Truncate
 * use the connector without checking it for null. Get keeps the record it fetches in a cache,
 * while Create asks the connector for a new one and leaves that cache alone.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowMessagePlantMaxexpModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    /// <summary>
    /// Cache used by Get. Initializer sets it back to null, so the first Get after a new connector
    /// is installed queries that connector instead of returning an object from the old one.
    /// </summary>
    private static PresentationWindowMessagePlantMaxexpModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowMessagePlantMaxexp";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      lFields.Add("Mc", typeof(string));
      lFields.Add("Name", typeof(string));
      lFields.Add("Stamp", typeof(string));
      // Thumbnail is the only entry in this map that is not a string. Its UIPlantData type here
      // has to match the getData<UIPlantData> call in the property below.
      lFields.Add("Thumbnail", typeof(UIPlantData));
      lFields.Add("Window", typeof(string));
      sFields = lFields;

      // Registers the model under ROOT_KEY, passing a one-element array whose only entry is null.
      sConnector.RegisterModel<PresentationWindowMessagePlantMaxexpModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowMessagePlantMaxexpModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowMessagePlantMaxexpModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowMessagePlantMaxexpModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    public string Mc {
      get { return getData<string>("Mc"); }
      set { setData("Mc", value); }
    }
    public string Name {
      get { return getData<string>("Name"); }
      set { setData("Name", value); }
    }
    public string Stamp {
      get { return getData<string>("Stamp"); }
      set { setData("Stamp", value); }
    }
    public UIPlantData Thumbnail {
      get { return getData<UIPlantData>("Thumbnail"); }
      set { setData("Thumbnail", value); }
    }
    public string Window {
      get { return getData<string>("Window"); }
      set { setData("Window", value); }
    }

    public static PresentationWindowMessagePlantMaxexpModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        // For example, the first Get() finds the cache empty, so it fetches and stores the result.
        // A second Get() returns that stored object without a query. Get(false) always queries
        // again and stores whatever comes back, even null.
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<PresentationWindowMessagePlantMaxexpModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowMessagePlantMaxexpModel Create() {
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowMessagePlantMaxexpModel>();
    }
  }
}
