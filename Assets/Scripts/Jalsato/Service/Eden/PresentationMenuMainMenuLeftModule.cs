/*
 * Resets the left menu model's Mc to an empty string and saves it; Init does not read its
 * argument.
 */
using System;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainMenuLeftModule : Module
    {
        public PresentationMenuMainMenuLeftModule ()
        {
        }

        public void Init (System.Object obj)
        {
            var menu = PresentationMenuMainMenuLeftModel.Get(true);
            menu.Mc = string.Empty;
            menu.Save(true);
        }
    }
}
