/*
 * Init only fetches the gacha sub-menu presentation model with Get(true) and saves it unchanged;
 * the obj argument is not read.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubGachaMenuModule : global::Jalsato.Ville.Module
    {
		public void Init(object obj)
        {
            PresentationMenuSubGachaMenuModel tModel = PresentationMenuSubGachaMenuModel.Get(true);

            tModel.Save(true);
        }
    }
}
