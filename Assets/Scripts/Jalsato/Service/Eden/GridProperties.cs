/*
 * Records which object type and instance occupy each grid cell, so that placed objects can reserve
 * space and new placements can be tested. GetInstance returns one shared instance. UpdateSize must
 * run first, because every cell read and write is bounded by the width and height it sets. Objects
 * are written as rectangles anchored at their highest x and y cell, and the placement checks read
 * the same footprint.
 */
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/*
	 * 占有状況管理
	 */
	public class GridProperties{

		/// <summary>
		/// One cell's occupant. Remove and the ignore lists match on both the type and the instance
		/// id.
		/// </summary>
		public struct Property{

			public readonly MasterObjectTypeModel.ObjectType objectType;
			public readonly long instanceId;

			public Property( MasterObjectTypeModel.ObjectType objectType, long instanceId )
			{
				this.objectType 	= objectType;
				this.instanceId 	= instanceId;
			}

			/// <summary>
			/// True only for VACANT with id 0, which is the value every freeing method writes.
			/// </summary>
			public bool Empty()
			{
				return ( objectType == MasterObjectTypeModel.ObjectType.VACANT && instanceId == 0 );
			}
		}

		private static GridProperties mInstance;

		// 二次元配列
		private Property [,] mProperties;
		/// <summary>
		/// Logical size of the grid. After a shrink the array can be larger than this, so the loops
		/// use these fields and not the array lengths.
		/// </summary>
		private int mWidth;
		private int mHeight;


		private GridProperties(){ }

		public int Width 
		{
			get{ return this.mWidth; }
		}

		public int Height
		{
			get{ return this.mHeight; }
		}

		public static GridProperties GetInstance()
		{
			if( mInstance == null ){
				mInstance = new GridProperties();
			}
			return mInstance;
		}

		// サイズ更新
		public void UpdateSize( int width, int height )
		{
			this.mWidth 	= width;
			this.mHeight 	= height;

			// The array is reallocated only when a dimension outgrows it, and the overlapping
			// block is copied: a 10x4 grid resized to 6x8 becomes a 6x8 array holding the old 6x4
			// corner. A shrink keeps the array, so cells past the new bounds keep their occupants
			// and reappear if the size grows back.
			if( mProperties == null || mProperties.GetLength( 0 ) < mWidth || mProperties.GetLength( 1 ) < mHeight ){
				var oldProperties = mProperties;
				mProperties = new Property[ mWidth, mHeight ];
				if( oldProperties != null ){
					int copyWidth = Mathf.Min( oldProperties.GetLength( 0 ), mWidth );
					int copyHeight = Mathf.Min( oldProperties.GetLength( 1 ), mHeight );
					for( int i = 0; i < copyWidth; i++ ){
						for( int j = 0; j < copyHeight; j++ ){
							mProperties[i,j] = oldProperties[i,j];
						}
					}
				}
			}
			for( int i = 0; i < width; i++ ){
				for( int j = 0; j < height; j++ ){
					if( mProperties[i,j].Empty() ){
						mProperties[i,j] = new Property( MasterObjectTypeModel.ObjectType.VACANT, 0 );
					}
				}
			}
		}

		// 状態のクリア
		public void Clear()
		{
			// Until the next UpdateSize, every position counts as off-grid.
			mProperties = null;
			mWidth = 0;
			mHeight = 0;
		}

		public void ClearDisableObject()
		{
		    if( mProperties == null ){
		        return;
		    }
		    for( int i = 0; i < mWidth; ++ i ){
		        for( int j = 0; j < mHeight; ++ j ){
		            if( mProperties[i,j].objectType == MasterObjectTypeModel.ObjectType.DISABLE ){
		                mProperties[i,j] = new Property( MasterObjectTypeModel.ObjectType.VACANT, 0 );
		            }
		        }
		    }
		}

		// 指定位置に、プロパティを追加する
		public void Add( Property property, int x, int y, int width, int height )
		{
			// The footprint runs down and left from the anchor: Add(p, 5, 5, 2, 3) writes x 4..5
			// and y 3..5. Off-grid cells are skipped, and existing occupants are overwritten.
			for( int w = 0; w < width; w++ ){
				for( int h = 0; h < height; h++ ){
				    int _x = x - w;
				    int _y = y - h;
				    if(!IsInside(_x,_y)) {
				    	continue;
				    }
					mProperties[_x,_y] = property;
				}
			}
		}

		// 指定プロパティを、全て削除する
		public void Remove( Property property )
		{
			for( int i = 0; i < mWidth; i++ ){
				for( int j = 0; j < mHeight; j++ ){
					if( mProperties[i,j].objectType == property.objectType && 
						mProperties[i,j].instanceId == property.instanceId ){
						mProperties[i,j] = new Property( MasterObjectTypeModel.ObjectType.VACANT, 0 );
					}
				}
			}
		}

		// 移動
		public void Move( Property property, int x, int y, int width, int height )
		{
			// Removing first frees old cells that the new rectangle does not cover.
			this.Remove( property );
			this.Add( property, x, y, width, height );
		}

		// 指定位置のプロパティを削除する
		public void Remove( int x, int y )
		{
		    if(!IsInside(x,y)) {
		    	return;
		    }
	        mProperties[ x, y ] = new Property( MasterObjectTypeModel.ObjectType.VACANT, 0 );
		}

		// 指定位置のプロパティが空かどうか
		public bool IsPlaceable( int x, int y, 
			List<MasterObjectTypeModel.ObjectType> ignoreTypeList = null,
			List<Property> ignorePropertyList = null )
		{
		    // An off-grid cell is blocked. An occupied cell still counts as free when its type is
		    // in ignoreTypeList or its exact Property is in ignorePropertyList.
		    if(!IsInside(x,y)) {
		    	return false;
		    }
			var objectType = mProperties[ x, y ].objectType;

			if( objectType != MasterObjectTypeModel.ObjectType.VACANT ){
                // 配置不可範囲にかかったら
				if( ignoreTypeList == null || !ignoreTypeList.Contains( objectType ) ){
					if( ignorePropertyList == null || !ignorePropertyList.Contains( mProperties[ x, y ] ) ){
						return false;
					}
				}
			}
			return true;
		}

		// 配置可能リストから判定する
		public bool IsPlaceable( int x, int y, int width, int height, 
			List<MasterObjectTypeModel.ObjectType> ignoreTypeList = null,
			List<Property> ignorePropertyList = null )
		{
		    // Only the anchor is bounds-checked here; the single-cell overload bounds-checks each
		    // other footprint cell.
		    if(!IsInside( x, y ) ) {
		    	return false;
		    }
			for( int w = 0; w < width; w++ ){
				for( int h = 0; h < height; h++ ){
				    int _x = x - w;
					int _y = y - h;
					if( !IsPlaceable( _x, _y, ignoreTypeList, ignorePropertyList ) ){
						return false;
					}
				}
			}
			return true;
		}

		// 指定位置のオブジェクトを取得する
		public MasterObjectTypeModel.ObjectType ObjectType( int x, int y )
		{
		    // Off-grid positions report DISABLE, so they read like blocked cells.
		    if(!IsInside(x,y)){
		    	return MasterObjectTypeModel.ObjectType.DISABLE;
		    }
			return mProperties[ x, y ].objectType;
		}

		private bool IsInside( int x, int y )
		{
			if( x < 0 || x >= mWidth || y < 0 || y >= mHeight ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Tries every in-bounds cell as the anchor and returns those whose footprint fits, ordered
		/// by x and then y.
		/// </summary>
		public List<GridPosition> PlaceableList( int width, int height,
			List<MasterObjectTypeModel.ObjectType> ignoreTypeList = null,
			List<Property> ignorePropertyList = null )
		{
			List<GridPosition> placeableList = new List<GridPosition>();

			for( int x = 0; x < mWidth; x++ ){
				for( int y = 0; y < mHeight; y++ ){
					if( this.IsPlaceable( x, y, width, height, ignoreTypeList, ignorePropertyList ) ){
						placeableList.Add( new GridPosition( x, y ) );
					}
				}
			}
			return placeableList;
		}

		/**
		* 指定位置に存在するオブジェクトの  Property情報を返す
		* 
		* @param   x
		* @param   y
		* @return  Property Property情報
		 */
		public bool TryGetIntersectingObject( out Property property, int x, int y )
		{
			// An off-grid position gives a default Property and false. An in-grid position returns
			// true even when the cell is vacant.
			property = new Property();
			if( !IsInside( x, y ) ){
				return false;
			}
			property = mProperties[x,y];
			return true;

		}

	}
}
