using UnityEngine;
using System;
using System.Text;

namespace Jalsato
{
	/// <summary>
	/// Holds the item fields in C# and mirrors them in a Java PaymentItem exposed as jo. Each
	/// instance creates that Java object once and releases it in the finalizer.
	/// </summary>
	public class PaymentItem
	{
		private string _itemId;
		private string _itemName;
		private int _unitPrice;
		private int _quantity;
		private string _imageUrl;
		private string _description;
		private AndroidJavaObject _jo;

		/// <summary>
		/// Jalsato.PaymentItem constructor that does not contain optional parameters.
		/// </summary>
		public PaymentItem(string itemId, string itemName, int unitPrice, int quantity)
		{
			_itemId = itemId;
			_itemName = itemName;
			_unitPrice = unitPrice;
			_quantity = quantity;
			// This constructor leaves the optional fields null and never sends them to the Java
			// object.
			_imageUrl = null;
			_description = null;

			// unitPrice is passed as a double. The Java constructor is looked up by argument
			// types, so changing this cast changes which signature is sought.
			_jo = new AndroidJavaObject(
				"net.jalsato.asdk.api.wallet.PaymentItem", itemId, itemName, (double)unitPrice, quantity);
		}

		/// <summary>
		/// Jalsato.PaymentItem constructor that contains optional parameters.
		/// </summary>
		public PaymentItem(string itemId, string itemName, int unitPrice, int quantity,
		                   string imageUrl, string description)
		{
			_itemId = itemId;
			_itemName = itemName;
			_unitPrice = unitPrice;
			_quantity = quantity;
			
			// joオブジェクトはコンストラクタ内でつくっておく
			_jo = new AndroidJavaObject(
				"net.jalsato.asdk.api.wallet.PaymentItem", itemId, itemName, (double)unitPrice, quantity);

			// _imageUrlの変数セットはsetterで
			this.imageUrl = imageUrl;
			// The optional values go through the setters so they are also pushed to the Java
			// object. This only works because _jo already exists at this point.
			this.description = description;
		}

		/// <summary>
        /// Get itemId.
		/// </summary>
		public string itemId {
			get {
				return _itemId;
			}
		}

		/// <summary>
        /// Get itemName.
		/// </summary>
		public string itemName {
			get {
				return _itemName;
			}
		}

		/// <summary>
        /// Get unitPrice.
		/// </summary>
		public int unitPrice {
			get {
				return _unitPrice;
			}
		}

		/// <summary>
        /// Get quantity.
		/// </summary>
		public int quantity {
			get {
				return _quantity;
			}
		}

		/// <summary>
		/// Get/Set imageUrl.
		/// This method accepts blank String "".
		/// </summary>
		public string imageUrl {
			get {
				return _imageUrl;
			}
			// A null is stored locally as null but sent to Java as an empty string. In that case
			// imageUrl reads null while the Java side holds "".
			set {
				// set _imageUrl.
				_imageUrl = value;
				// if _jo is null, don't setImageUrl.
				if (_jo != null) {
					// if _imageUrl is not null, set _imageUrl.
					if (_imageUrl != null) {
						_jo.Call("setImageUrl", _imageUrl);
					// else, set blank String.
					} else {
						_jo.Call("setImageUrl", string.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Get/Set description.
		/// This method accepts blank String "".
		/// </summary>
		public string description {
			get {
				return _description;
			}
			// This setter follows the same null rule as imageUrl: the local value stays null and
			// Java receives "".
			set {
				// set _description.
				_description = value;
				// if _jo is null, don't setDescription.
				if (_jo != null) {
					// if _description is not null, set _description.
					if (_description != null) {
						_jo.Call("setDescription", _description);
					// else, set blank String.
					} else {
						_jo.Call("setDescription", string.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Jalsato.PaymentItem destructor.
		/// This method releases AndroidJavaObject.
		/// </summary>
		~PaymentItem()
		{
			if (_jo != null) {
				_jo.Dispose();
			}
		}

		public override string ToString()
		{
			StringBuilder output = new StringBuilder(256);
			output.AppendFormat ("itemId={0}\n", _itemId);
			output.AppendFormat ("itemName={0}\n", _itemName);
			output.AppendFormat ("unitPrice={0}\n", _unitPrice);
			output.AppendFormat ("quantity={0}\n", _quantity);
			output.AppendFormat ("imageUrl={0}\n", _imageUrl);
			output.AppendFormat ("description={0}\n", _description);
			return output.ToString ();
		}

		/// <summary>
		/// The finalizer disposes this object. Keep the PaymentItem reachable while the returned
		/// object is still in use.
		/// </summary>
		public AndroidJavaObject jo {
			get {
				return _jo;
			}
		}
	}
}
