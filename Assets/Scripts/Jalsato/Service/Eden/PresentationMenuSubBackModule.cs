/*
 * Sets the Mc state of the sub-menu back presentation model and saves it: Init sets SHOW and Press
 * sets HIDE. Each call fetches the model with Get(true), changes only Mc and saves with
 * Save(true).
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubBackModule : global::Jalsato.Ville.Module
    {
        /// <summary>
        /// ガチャメニューで、飼育メニューを表示する為の演出
        /// </summary>
        public void Init()
        {
            PresentationMenuSubBackModel tModel = PresentationMenuSubBackModel.Get(true);
            tModel.Mc = "SHOW";
            tModel.Save(true);
        }
		
        /// <summary>
        /// ガチャメニューで、飼育メニューを非表示にする為の演出
        /// </summary>
        public void Press()
        {
            PresentationMenuSubBackModel tModel = PresentationMenuSubBackModel.Get(true);
            tModel.Mc = "HIDE";
            tModel.Save(true);
        }
    }
}
