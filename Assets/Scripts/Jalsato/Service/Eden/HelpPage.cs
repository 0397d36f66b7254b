namespace Jalsato.Service.Eden
{
	/**
	 * Popup.Help.Animal.Evolution の開くページ（"PAGE" + 値 のラベルへ飛ぶ）
	 */
	public enum HelpPage
	{
		/// <summary>
		/// Each value is the page suffix of a label, so renumbering changes which page opens.
		/// </summary>
		PAGE6 = 6,
		PAGE7 = 7,
	}
}
