/*
 * Init resets the special tab presentation by clearing Mc and Tab to empty strings and saving it;
 * obj is not read.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubTabSpecialModule : global::Jalsato.Ville.Module
    {
        public void Init(object obj)
        {
            PresentationMenuSubTabSpecialModel tModel = PresentationMenuSubTabSpecialModel.Get(true);

            tModel.Mc = String.Empty;
            tModel.Tab = String.Empty;

            tModel.Save(true);
        }
    }
}
