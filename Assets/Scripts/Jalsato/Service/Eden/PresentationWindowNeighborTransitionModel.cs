/*
 * Stores one record under "Presentation.WindowNeighborTransition" with two string fields, Mc and
 * Box. Initializer stores the static connector, builds the field map and registers the model, and
 * all other members depend on it. Get caches the record it fetches, and Create returns a separate
 * new one.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowNeighborTransitionModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowNeighborTransitionModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowNeighborTransition";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      // The two names here match the Mc and Box properties below, and both are string-typed to
      // match their getData<string> calls.
      lFields.Add("Mc", typeof(string));
      lFields.Add("Box", typeof(string));
      sFields = lFields;

      sConnector.RegisterModel<PresentationWindowNeighborTransitionModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    /// <summary>
    /// Keys dereferences the static connector directly. Calling it before Initializer throws
    /// NullReferenceException.
    /// </summary>
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowNeighborTransitionModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowNeighborTransitionModel>();
    }

    public static void Truncate(bool pNotify) {
      // Delegates to the connector's Truncate for this model type and passes pNotify through. The
      // cached sInstance is not reset here.
      sConnector.Truncate<PresentationWindowNeighborTransitionModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    public string Mc {
      get { return getData<string>("Mc"); }
      set { setData("Mc", value); }
    }
    public string Box {
      get { return getData<string>("Box"); }
      set { setData("Box", value); }
    }

    public static PresentationWindowNeighborTransitionModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          // The first Get() fetches and caches. Later Get() calls reuse the cached object.
          // Get(false) re-queries and replaces the cache with whatever the connector returns.
          sInstance = sConnector.Get<PresentationWindowNeighborTransitionModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowNeighborTransitionModel Create() {
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowNeighborTransitionModel>();
    }
  }
}
