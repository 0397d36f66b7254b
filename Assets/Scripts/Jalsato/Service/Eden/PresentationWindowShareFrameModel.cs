/*
 * Stores one record under "Presentation.WindowShareFrame" with three UIAnimalData fields and three
 * string fields: Bg, Decoration and Pattern. Initializer installs the static connector, builds the
 * six-entry field map that every instance shares through Fields, and registers the model. Each
 * property reads and writes its value under a key from that map. Get fetches and caches one
 * record, while Create returns a new one that is not cached.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden {
  public class PresentationWindowShareFrameModel : Model {
    private static AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    private static PresentationWindowShareFrameModel sInstance;

    public static readonly string ROOT_KEY = "Presentation.WindowShareFrame";

    public static void Initializer(AnimalDatabaseConnector pConnector) {
      sInstance = null;
      sConnector = pConnector;

      Dictionary<string, Type> lFields = new Dictionary<string, Type>();
      // The three thumbnail entries are typed UIAnimalData, and the last three are strings. Each
      // type must match the getData<T> call in the property with the same name.
      lFields.Add("AnimalThumbnail1", typeof(UIAnimalData));
      lFields.Add("AnimalThumbnail2", typeof(UIAnimalData));
      lFields.Add("AnimalThumbnail3", typeof(UIAnimalData));
      lFields.Add("Bg", typeof(string));
      lFields.Add("Decoration", typeof(string));
      lFields.Add("Pattern", typeof(string));
      sFields = lFields;

      // Registers the model under ROOT_KEY with a one-element array whose only entry is null. This
      // runs after sFields has been assigned.
      sConnector.RegisterModel<PresentationWindowShareFrameModel>(ROOT_KEY, new string[1]);
    }


    public override string RootIdentifier { get { return ROOT_KEY; } }
    public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

    public void Clear(bool pNotify) {
      sConnector.Remove(this, pNotify);
    }

    public static bool TableExists { get { return sConnector.TableExists<PresentationWindowShareFrameModel>();}}

    public static void NotifyAll() {
      sConnector.NotifyAll<PresentationWindowShareFrameModel>();
    }

    public static void Truncate(bool pNotify) {
      sConnector.Truncate<PresentationWindowShareFrameModel>(pNotify);
    }

    protected override DatabaseConnector DBConnector { get { return sConnector; } }
    /// <summary>
    /// Returns the static map itself, not a copy. Any change to it affects every instance of this
    /// model.
    /// </summary>
    public override Dictionary<string, Type> Fields { get { return sFields; } }

    /// <summary>
    /// The key strings in this property and the two after it differ only in their final digit, so a
    /// copy-paste error here would silently read or write the wrong thumbnail.
    /// </summary>
    public UIAnimalData AnimalThumbnail1 {
      get { return getData<UIAnimalData>("AnimalThumbnail1"); }
      set { setData("AnimalThumbnail1", value); }
    }
    public UIAnimalData AnimalThumbnail2 {
      get { return getData<UIAnimalData>("AnimalThumbnail2"); }
      set { setData("AnimalThumbnail2", value); }
    }
    public UIAnimalData AnimalThumbnail3 {
      get { return getData<UIAnimalData>("AnimalThumbnail3"); }
      set { setData("AnimalThumbnail3", value); }
    }
    public string Bg {
      get { return getData<string>("Bg"); }
      set { setData("Bg", value); }
    }
    public string Decoration {
      get { return getData<string>("Decoration"); }
      set { setData("Decoration", value); }
    }
    public string Pattern {
      get { return getData<string>("Pattern"); }
      set { setData("Pattern", value); }
    }

    public static PresentationWindowShareFrameModel Get(bool pCreateIfNotExisting = true) {
      if(sConnector != null) {
        // Queries the connector only when the cache is empty or pCreateIfNotExisting is false. A
        // call with false overwrites the cache even with null.
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<PresentationWindowShareFrameModel>(pCreateIfNotExisting);
        }
      }

      return sInstance;
    }
    
    public static PresentationWindowShareFrameModel Create() {
      // Does not store the new object in sInstance, so Get may still return a different cached
      // record.
      if(sConnector == null) return null;
      return sConnector.Create<PresentationWindowShareFrameModel>();
    }
  }
}
