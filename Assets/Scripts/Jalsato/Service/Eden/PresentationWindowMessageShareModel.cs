/*
 * Stores one record under "Presentation.WindowMessageShare" with a UIAnimalData field and two
 * string fields, and does all storage through a static connector. Initializer has to run before
 * the other static members, because they use the connector without a null check. Get caches one
 * record, and Create returns a separate new record from the connector.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowMessageShareModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowMessageShareModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowMessageShare";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      // AnimalThumbnail is typed UIAnimalData both here and in its getData<UIAnimalData> call,
      // unlike the string entries. The two must change together.
      lFields.Add("AnimalThumbnail", typeof(UIAnimalData));
      lFields.Add("Attention", typeof(string));
      lFields.Add("Content", typeof(string));
      sFields = lFields;

      sConnector.RegisterModel<PresentationWindowMessageShareModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    /// <summary>
    /// Asks the connector for the keys stored under ROOT_KEY. This throws if Initializer has not
    /// set sConnector.
    /// </summary>
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowMessageShareModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowMessageShareModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowMessageShareModel>(pNotify);
    }

    /// <summary>
    /// Gives the base class the static connector, so every instance of this model reads and writes
    /// through the same connector.
    /// </summary>
    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    public UIAnimalData AnimalThumbnail {
      get { return getData<UIAnimalData>("AnimalThumbnail"); }
      set { setData("AnimalThumbnail", value); }
    }
    public string Attention {
      get { return getData<string>("Attention"); }
      set { setData("Attention", value); }
    }
    public string Content {
      get { return getData<string>("Content"); }
      set { setData("Content", value); }
    }

    public static PresentationWindowMessageShareModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        // If sConnector is null, this branch is skipped and the cached field is returned as it is.
        // That field is null before any Initializer call.
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<PresentationWindowMessageShareModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowMessageShareModel Create() {
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowMessageShareModel>();
    }
  }
}
