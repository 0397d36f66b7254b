/*
 * Gives subclasses access to databases by engine name through AnimalDatabaseConnector. The main
 * and presentation accessors both request the "Dictionary" engine.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Ville{
	public class DatabaseModule : Module{
		
		public DatabaseModule(){
		}
		
		
		protected AnimalDatabaseConnector getDBConnector(string pDBEngine){
			return AnimalDatabaseConnector.GetInstance(pDBEngine);
		}
		protected Database getDB(string pDBEngine){
			return getDBConnector(pDBEngine).GetDatabase();
		}
		protected Database getMainDB(){
			return getDBConnector("Dictionary").GetDatabase();
		}
		protected Database getPresentationDB(){
			return getDBConnector("Dictionary").GetDatabase();
		}
		/// <summary>
		/// Only the "Dictionary" engine is supported: its database is cast to DictionaryDatabase
		/// and the raw result to a dictionary. Any other engine throws NotSupportedException.
		/// </summary>
		protected Dictionary<string, object> getRawData(string pDBEngine, string pDataFormat){
			if(pDBEngine == "Dictionary"){
				return (Dictionary<string, object>)((DB.DictionaryDatabase)getDBConnector(pDBEngine).GetDatabase()).GetRaw(pDataFormat);
			}
			throw new NotSupportedException();
		}
	}
}
