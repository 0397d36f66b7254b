/*
 * Stores a single GachaInfo record holding one boolean flag, read and written through the shared
 * connector. Get caches the fetched record in a static field. Initializer must run first: it
 * clears that cache, stores the connector, defines the IsExistsGacha column, and registers the
 * table with a key array holding one null entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
  public class GachaInfoModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "GachaInfo";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    /// <summary>
    /// Holds the record cached by Get; Initializer sets it back to null whenever a connector is
    /// installed.
    /// </summary>
    private static GachaInfoModel sInstance = null;
    
    public GachaInfoModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sInstance = null;
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("IsExistsGacha", typeof(bool));
      sFields = field;
      // There is no key column and no PrimaryIdentifier override, which is why Get and Create take
      // no key.
      sConnector.RegisterModel<GachaInfoModel>("GachaInfo", new string[] { null });
    }
    
    public override string RootIdentifier { get { return "GachaInfo"; } }
    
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
        return sConnector.TableExists<GachaInfoModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<GachaInfoModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<GachaInfoModel>(pNotify);
    }
    
    protected override global::Jalsato.Ville.DatabaseConnector DBConnector
    {
      get { return sConnector; }
    }
    
    public override Dictionary<string, Type> Fields
    {
      get { return sFields; }
    }
    
    public bool IsExistsGacha
    {
      get
      {
        return this.getData<bool>("IsExistsGacha");
      }
      set
      {
        this.setData("IsExistsGacha", value);
      }
    }
    
    /// <summary>
    /// Calls the connector only when the cache is empty or pCreateIfNotExisting is false. For
    /// example, two calls to Get() make one connector call, while every Get(false) calls again and
    /// replaces the cache, even with null.
    /// </summary>
    public static GachaInfoModel Get(bool pCreateIfNotExisting = true)
    {
      if (sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<GachaInfoModel>(pCreateIfNotExisting);
        }
      }
      return sInstance;
    }
    
    /// <summary>
    /// Does not store its result in sInstance, so Get may keep returning the previously cached
    /// object.
    /// </summary>
    public static GachaInfoModel Create()
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<GachaInfoModel>();
    }
  }
}
