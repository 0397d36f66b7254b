/*
 * Looks up an LWF program object by name and resolves its matrixId into either a Translate or a
 * Matrix entry from the loaded LWF data. GetThumbnailParams uses both to place thumbnails.
 */
using LWF;
using LWF.Format;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class LwfProgramObjectUtility
	{
		public LwfProgramObjectUtility()
		{
		}

		public static ProgramObject GetProgramObjectData( LWFObject pLwf, string pProgramObjectName )
		{
			if( pLwf == null || pLwf.lwf == null )
				return null;
			
			int id = pLwf.lwf.SearchProgramObjectId( pProgramObjectName );
			if( id == -1 )
				return null;
			
			return pLwf.lwf.data.programObjects[id];
		}
		
		public static object GetMatrix( LWFObject pLwf, ProgramObject pObject )
		{
			int matrixId = pObject.matrixId;
			if( matrixId == 0 )
				return null;
			
			// A clear top bit indexes translates directly. A set top bit is masked off to index
			// matrices, and id 0 returns null.
			if( ( matrixId & int.MinValue ) == 0 )
			{
				Translate translate = pLwf.lwf.data.translates[ matrixId ];
				return translate;
			}
			else
			{
				int i = matrixId & int.MaxValue;
				Matrix matrix = pLwf.lwf.data.matrices[ i ];
				return matrix;
			}
		}
	}
}
