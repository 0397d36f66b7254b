using System;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// アイテム(サーバのitem_type)
	/// </summary>
	public class MasterItemModel
	{
		/// <summary>
		/// item_typeの値(UserPresentModel.PresentTypeと同じ)
		/// </summary>
		public enum ItemType
		{
			/// <summary>
			/// These are explicit server item_type codes, not ordinals. Changing them breaks the
			/// mapping.
			/// </summary>
			GEM = 3,
			POINT = 4
		}
	}
}
