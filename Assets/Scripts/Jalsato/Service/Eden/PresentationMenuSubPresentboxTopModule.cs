/*
 * Init resets the present box top presentation by clearing Mc to an empty string and saving it;
 * obj is not read.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubPresentboxTopModule : global::Jalsato.Ville.Module
    {
        public void Init(object obj)
        {
            PresentationMenuSubPresentboxTopModel tModel = PresentationMenuSubPresentboxTopModel.Get(true);
            tModel.Mc = String.Empty;
            tModel.Save(true);
        }
    }
}
