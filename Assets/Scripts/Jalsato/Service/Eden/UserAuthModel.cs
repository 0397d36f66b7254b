/*
 * Holds a single row of user authentication values under the "UserAuth" root, read through a
 * cached instance. Initializer sets the connector, defines the six fields, registers the model,
 * and clears the cache so a later Get fetches from the new connector. Get returns the cached model
 * when one exists, and asks the connector again only on the first call or when called with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// UserAuthModel Model class.
	/// </summary>
	public class UserAuthModel : Model
	{
		public static readonly string ROOT_KEY = "UserAuth";

		private static AnimalDatabaseConnector sConnector;
		public static void Initializer(AnimalDatabaseConnector pConnector){
			// Reset first so that a model fetched through an earlier connector is not returned
			// after re-initialising.
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add( "UserId", typeof(long) );
			fields.Add( "PhoneUId", typeof(string) );
			fields.Add( "AuthHash", typeof(string) );
			fields.Add( "OauthToken", typeof(string) );
			fields.Add( "OauthTokenSecret", typeof(string) );
			fields.Add( "UserAgent", typeof(string) );
			sFields = fields;
			
			// No key column name is given here: the array has one element, left null, unlike the
			// Id- or Threshold-keyed models.
			sConnector.RegisterModel<UserAuthModel>( "UserAuth", new string[1] );
		}
		



		public override string RootIdentifier {
			get {return "UserAuth";}
		}
		


		public static ICollection Keys {
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
			
		/// <summary>
		/// Does not reset sInstance, so Get() with the default argument keeps returning the cached
		/// object after this call or after Truncate.
		/// </summary>
		public void Clear(bool pNotify){
			sConnector.Remove(this, pNotify);
		}
		
		public static bool TableExists{
			get{ return sConnector.TableExists<UserAuthModel>();}
		}

		public static void NotifyAll(){
			sConnector.NotifyAll<UserAuthModel>();
		}

		public static void Truncate(bool pNotify){
			sConnector.Truncate<UserAuthModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get {return sConnector;}
		}
		
		private static Dictionary<string, Type> sFields;
		public override Dictionary<string,Type> Fields {
			get {return sFields;}
		}
		
				
		/// <summary>
		/// Cache filled only by Get; Create does not store into it.
		/// </summary>
		private static UserAuthModel sInstance;
		
		
		/// <summary>
		/// UserId
		/// </summary>
		public long UserId {
			get { return this.getData<long>("UserId");}
			set	{ setData("UserId", value); }
		}
		
		/// <summary>
		/// PhoneUId
		/// </summary>
		public string PhoneUId {
			get { return this.getData<string>("PhoneUId");}
			set	{ setData("PhoneUId", value); }
		}
		
		/// <summary>
		/// AuthHash
		/// </summary>
		public string AuthHash {
			get { return this.getData<string>("AuthHash");}
			set	{ setData("AuthHash", value); }
		}
		
		/// <summary>
		/// OauthToken
		/// </summary>
		public string OauthToken {
			get { return this.getData<string>("OauthToken");}
			set	{ setData("OauthToken", value); }
		}
		
		/// <summary>
		/// OauthTokenSecret
		/// </summary>
		public string OauthTokenSecret {
			get { return this.getData<string>("OauthTokenSecret");}
			set	{ setData("OauthTokenSecret", value); }
		}
		
		/// <summary>
		/// UserAgent
		/// </summary>
		public string UserAgent {
			get { return this.getData<string>("UserAgent");}
			set	{ setData("UserAgent", value); }
		}
		
		
		/// <summary>
		/// Get or Create new when record not found.
		/// </summary>
		/// <returns>Created or retrieved model.</returns>
		/// <param name="pCreateIfNotExisting">Create Empty model if not found.</param>
		public static new UserAuthModel Get(bool pCreateIfNotExisting=true){
			if(sConnector != null){
				// Trace: the first Get() finds the cache null and fetches; a later Get() skips the
				// connector and returns the same object; Get(false) always fetches and overwrites
				// the cache with whatever the connector returns. If sConnector is null, the cached
				// value is returned, which is null after Initializer.
				if(sInstance == null || !pCreateIfNotExisting){
					sInstance = (UserAuthModel) sConnector.Get<UserAuthModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		
		/// <summary>
		/// Create new model
		/// </summary>
		/// <returns>Created model.</returns>
		public new static UserAuthModel Create(){
			if(sConnector == null){ return null;	}
			// Returns a fresh model without replacing the cached one, so Get() may still hand back
			// the earlier instance.
			return (UserAuthModel) sConnector.Create<UserAuthModel>();
		}
		
		
	}
}
