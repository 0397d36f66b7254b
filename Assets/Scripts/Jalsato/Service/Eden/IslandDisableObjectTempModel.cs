/*
 * Keeps a second table with the same three-column composite key as IslandDisableObjectModel, under
 * its own root name, and copies one island's rows between the two tables. It derives from
 * IslandDisableObjectModel but hides every static member with new and has its own sConnector and
 * sFields. Its Initializer must therefore be called separately, because the base Initializer does
 * not set these fields. DBConnector and Fields are overridden, so instances of this class give the
 * base Model this class's connector and field map. SaveUserModel copies base rows into this table,
 * and LoadUserModel copies them back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Jalsato.Service.Eden
{
  public class IslandDisableObjectTempModel : IslandDisableObjectModel
  {
    /// <summary>
    /// Hides the base ROOT_KEY; code in this class sees this value, while code naming
    /// IslandDisableObjectModel.ROOT_KEY still sees the base one.
    /// </summary>
    public static readonly new string ROOT_KEY = "IslandDisableObjectTemp";
    /// <summary>
    /// Separate from the base class's private sConnector and set only by this class's Initializer.
    /// </summary>
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    
    public IslandDisableObjectTempModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("IslandMasterId", typeof(int));
      field.Add("X", typeof(int));
      field.Add("Y", typeof(int));
      sFields = field;
      // Registers the same composite key order as the base table, so rows copy across with
      // matching keys.
      sConnector.RegisterModel<IslandDisableObjectTempModel>("IslandDisableObjectTemp", "IslandMasterId", "X", "Y");
    }
    
    public override string RootIdentifier { get { return "IslandDisableObjectTemp"; } }
    public override string[] PrimaryIdentifier { get { return new string[] { "IslandMasterId", "X", "Y" }; } }
    
    /// <summary>
    /// Static members are not virtual, so which Keys runs depends on the type named at the call
    /// site.
    /// </summary>
    public new static System.Collections.ICollection Keys
    {
      get
      {
        return sConnector.GetKeys(ROOT_KEY);
      }
    }
    
    /// <summary>
    /// Hides Clear rather than overriding it, so a call through a variable typed
    /// IslandDisableObjectModel runs the base Clear against the base connector.
    /// </summary>
    public new void Clear(bool pNotify)
    {
      sConnector.Remove(this, pNotify);
    }
    
    public new static bool TableExists
    {
      get {
        return sConnector.TableExists<IslandDisableObjectTempModel>();
      }
    }
    
    public new static void NotifyAll()
    {
      sConnector.NotifyAll<IslandDisableObjectTempModel>();
    }
    
    public new static void Truncate(bool pNotify)
    {
      sConnector.Truncate<IslandDisableObjectTempModel>(pNotify);
    }
    
    protected override global::Jalsato.Ville.DatabaseConnector DBConnector
    {
      get { return sConnector; }
    }
    
    public override Dictionary<string, Type> Fields
    {
      get { return sFields; }
    }
    
    /// <summary>
    /// Hides the base property with an identical accessor over the same column name.
    /// </summary>
    public new int IslandMasterId
    {
      get
      {
        return this.getData<int>("IslandMasterId");
      }
      set
      {
        this.setData("IslandMasterId", value);
      }
    }
    
    public new static List<int> GetAllIslandMasterId()
    {
      return sConnector.GetAll<int>(typeof(IslandDisableObjectTempModel), "IslandMasterId");
    }
    
    public new int X
    {
      get
      {
        return this.getData<int>("X");
      }
      set
      {
        this.setData("X", value);
      }
    }
    
    public new int Y
    {
      get
      {
        return this.getData<int>("Y");
      }
      set
      {
        this.setData("Y", value);
      }
    }
    
    /// <summary>
    /// Builds the key in the same order as the base Get; returns null when this class's connector
    /// is not set.
    /// </summary>
    public new static IslandDisableObjectTempModel Get(int pIslandMasterId, int pX, int pY, bool pCreateIfNotExisting = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Get<IslandDisableObjectTempModel>(new object[] { pIslandMasterId, pX, pY }, pCreateIfNotExisting);
    }
    
    public new static IslandDisableObjectTempModel Create(int pIslandMasterId, int pX, int pY)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<IslandDisableObjectTempModel>(new object[] { pIslandMasterId, pX, pY });
    }
    
    public new static int Count
    {
      get {
        return sConnector.Count<IslandDisableObjectTempModel>();
      }
    }
    
    public new static bool IsEmpty
    {
      get {
        return sConnector.IsEmpty<IslandDisableObjectTempModel>();
      }
    }
    
    public new static IEnumerable<IslandDisableObjectTempModel> Find()
    {
      IEnumerable<IslandDisableObjectTempModel> result = sConnector.Find<IslandDisableObjectTempModel>();
      return result;
    }
    
    public new static IslandDisableObjectTempModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.ElementAt<IslandDisableObjectTempModel>(pIndex, pOrderByAttr, pAscending);
    }
    
    public new static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
    {
      if (sConnector == null) {
        return 0;
      }
      return sConnector.UpdateAll<IslandDisableObjectTempModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }

    /// <summary>
    /// Reads every base row and keeps those for islandMasterId. For each one, it calls this class's
    /// Get with the default flag of true and the same key, copies the three key values, and saves
    /// without notification. For example, base rows (5,1,2) and (5,3,4) with islandMasterId 5 give
    /// temp rows with the same keys. Temp rows for the island that are no longer in the base table
    /// are left as they are.
    /// </summary>
    public static void SaveUserModel(int islandMasterId)
    {
      // Find is called when the query is built; the where filter runs lazily while the foreach
      // enumerates.
      var list = from m in IslandDisableObjectModel.Find()
                 where m.IslandMasterId == islandMasterId
                 select m;
      foreach (var model in list){
        var savemodel = IslandDisableObjectTempModel.Get(model.IslandMasterId, model.X, model.Y);
        savemodel.IslandMasterId = model.IslandMasterId;
        savemodel.X = model.X;
        savemodel.Y = model.Y;
        // Always passes false, so saving into the temp table never requests notification.
        savemodel.Save(false);
      }
    }

    /// <summary>
    /// Copies in the reverse direction, from the temp table back into the base table, and forwards
    /// isNotify to each Save. Base rows for the island that have no matching temp row are left in
    /// place.
    /// </summary>
    public static void LoadUserModel(int islandMasterId, bool isNotify)
    {
      var list = from m in IslandDisableObjectTempModel.Find()
                 where m.IslandMasterId == islandMasterId
                 select m;
      foreach (var model in list){
        // Naming the base type explicitly selects the hidden base Get, so the row is fetched from
        // the base table through the base connector.
        var savemodel = IslandDisableObjectModel.Get(model.IslandMasterId, model.X, model.Y);
        savemodel.IslandMasterId = model.IslandMasterId;
        savemodel.X = model.X;
        savemodel.Y = model.Y;
        savemodel.Save(isNotify);
      }
    }
  }
}
