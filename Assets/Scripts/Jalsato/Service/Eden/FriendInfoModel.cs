/*
 * Holds a single FriendInfo record with two integer counts, stored through the shared connector
 * and cached in a static instance by Get. Initializer clears that cache, stores the connector,
 * defines the FollowCount and FollowerCount columns, and registers the table with a key array that
 * holds one null entry. There is no PrimaryIdentifier override. Get and Create need no key
 * arguments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
  public class FriendInfoModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "FriendInfo";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    /// <summary>
    /// Holds the last object Get received from the connector; Initializer resets it to null, so an
    /// object from an earlier connector is not returned.
    /// </summary>
    private static FriendInfoModel sInstance = null;
    
    public FriendInfoModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sInstance = null;
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("FollowCount", typeof(int));
      field.Add("FollowerCount", typeof(int));
      sFields = field;
      sConnector.RegisterModel<FriendInfoModel>("FriendInfo", new string[] { null });
    }
    
    public override string RootIdentifier { get { return "FriendInfo"; } }
    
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
        return sConnector.TableExists<FriendInfoModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<FriendInfoModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<FriendInfoModel>(pNotify);
    }
    
    protected override global::Jalsato.Ville.DatabaseConnector DBConnector
    {
      get { return sConnector; }
    }
    
    public override Dictionary<string, Type> Fields
    {
      get { return sFields; }
    }
    
    public int FollowCount
    {
      get
      {
        return this.getData<int>("FollowCount");
      }
      set
      {
        this.setData("FollowCount", value);
      }
    }
    
    public int FollowerCount
    {
      get
      {
        return this.getData<int>("FollowerCount");
      }
      set
      {
        this.setData("FollowerCount", value);
      }
    }
    
    /// <summary>
    /// Reuses the cache unless it is empty or pCreateIfNotExisting is false. For example, Get()
    /// with an empty cache fetches and caches a record. A second Get() returns that object without
    /// calling the connector. Get(false) always fetches again and overwrites the cache with
    /// whatever comes back, including null. With no connector, the cached value is returned as is.
    /// </summary>
    public static FriendInfoModel Get(bool pCreateIfNotExisting = true)
    {
      if (sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<FriendInfoModel>(pCreateIfNotExisting);
        }
      }
      return sInstance;
    }
    
    /// <summary>
    /// Creates through the connector but leaves sInstance untouched, so a later Get() can still
    /// return the earlier cached object.
    /// </summary>
    public static FriendInfoModel Create()
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<FriendInfoModel>();
    }
  }
}
