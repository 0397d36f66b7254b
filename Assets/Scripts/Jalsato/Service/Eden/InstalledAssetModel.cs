/*
 * Records a version key string for each asset file name, stored through the shared connector with
 * FileName as the primary key. Initializer stores the connector, defines both string columns and
 * registers the table. The properties then read and write those columns by name, and the static
 * methods pass lookups and table-wide operations to the connector. Get, Create, ElementAt and
 * UpdateAll check for a missing connector; Keys, TableExists, NotifyAll, Truncate, Count, IsEmpty
 * and Find do not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden
{
  public class InstalledAssetModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "InstalledAsset";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    
    public InstalledAssetModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      // Assigned first because RegisterModel is called through this field; calling Initializer
      // again replaces it.
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("FileName", typeof(string));
      field.Add("VersionKey", typeof(string));
      sFields = field;
      // Registers FileName as the only key column, matching PrimaryIdentifier.
      sConnector.RegisterModel<InstalledAssetModel>("InstalledAsset", "FileName");
    }
    
    public override string RootIdentifier { get { return "InstalledAsset"; } }
    /// <summary>
    /// Returns a new array on each read.
    /// </summary>
    public override string[] PrimaryIdentifier { get { return new string[] { "FileName" }; } }
    
    public static System.Collections.ICollection Keys
    {
      get
      {
        return sConnector.GetKeys(ROOT_KEY);
      }
    }
    
    public void Clear(bool pNotify)
    {
      sConnector.Remove(this, pNotify);
    }
    
    public static bool TableExists
    {
      get {
        return sConnector.TableExists<InstalledAssetModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<InstalledAssetModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<InstalledAssetModel>(pNotify);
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
    /// String key column, so Get and Create take the file name as their single key value.
    /// </summary>
    public string FileName
    {
      get
      {
        return this.getData<string>("FileName");
      }
      set
      {
        this.setData("FileName", value);
      }
    }
    
    public string VersionKey
    {
      get
      {
        return this.getData<string>("VersionKey");
      }
      set
      {
        this.setData("VersionKey", value);
      }
    }
    
    /// <summary>
    /// Puts pFileName, as given and even when null, into a one-element key array and forwards the
    /// flag, which defaults to true; returns null without a connector.
    /// </summary>
    public static InstalledAssetModel Get(string pFileName, bool pCreateIfNotExisting = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Get<InstalledAssetModel>(new object[] { pFileName }, pCreateIfNotExisting);
    }
    
    /// <summary>
    /// Uses the same key array and null guard as Get.
    /// </summary>
    public static InstalledAssetModel Create(string pFileName)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<InstalledAssetModel>(new object[] { pFileName });
    }
    
    /// <summary>
    /// Has no null guard, so reading it before Initializer throws NullReferenceException.
    /// </summary>
    public static int Count
    {
      get {
        return sConnector.Count<InstalledAssetModel>();
      }
    }
    
    public static bool IsEmpty
    {
      get {
        return sConnector.IsEmpty<InstalledAssetModel>();
      }
    }
    
    public static IEnumerable<InstalledAssetModel> Find()
    {
      IEnumerable<InstalledAssetModel> result = sConnector.Find<InstalledAssetModel>();
      return result;
    }
    
    public static InstalledAssetModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.ElementAt<InstalledAssetModel>(pIndex, pOrderByAttr, pAscending);
    }
    
    /// <summary>
    /// Returns 0 when no connector is set; otherwise it forwards the update field and value and the
    /// optional condition pair unchanged.
    /// </summary>
    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
    {
      if (sConnector == null) {
        return 0;
      }
      return sConnector.UpdateAll<InstalledAssetModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
  }
}
