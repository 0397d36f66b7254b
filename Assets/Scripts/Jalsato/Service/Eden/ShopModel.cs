using System;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// ショップ(MasterShopModel.Categoryの値)
	/// </summary>
	public class ShopModel
	{
		/// <summary>
		/// 商品の種類(MasterShopModel.CategoryTypeと同じ)
		/// </summary>
		public enum Category
		{
			/// <summary>
			/// Values start at 1, so default(Category), which is 0, is not a defined member.
			/// </summary>
			PLANT = 1
		}
	}
}
