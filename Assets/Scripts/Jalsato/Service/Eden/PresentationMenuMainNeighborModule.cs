/*
 * Sets the neighbor menu's buttons. Init shows the menu and computes every button. The two Update
 * methods refresh only the follow pair or only the island button after that state changes.
 */
using System;
using System.Linq;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainNeighborModule : Module
    {
        public PresentationMenuMainNeighborModule ()
        {
        }
    
        public void Init (int roundState)
        {
            var neighbor = PresentationMenuMainNeighborModel.Get (true);
            neighbor.Mc = "SHOW_STOP";
            // Ranking is enabled only when roundState is exactly 4.
            neighbor.RankingButton = (roundState == 4) ? "ENABLED" : "DISABLED";
            neighbor.MineButton = "ENABLED";
            neighbor.NeighborNextButton = "ENABLED";
            // Both follow buttons are disabled first and then exactly one is enabled from
            // IsFollow, so they never show together.
            neighbor.FollowButton = neighbor.CancelFollowButton = "DISABLED";
            // The island button needs more than one island, so a count of 0 or 1 disables it.
            neighbor.NeighborIslandButton = (UserIslandModel.Count <= 1) ? "DISABLED" : "ENABLED";
            if (NeighborUserModel.Get(true).IsFollow) {
                neighbor.CancelFollowButton = "ENABLED";
            }
            else {
                neighbor.FollowButton = "ENABLED";
            }

            neighbor.Save (true);
        }
        
        public void UpdateFollowButton ()
        {
            var neighbor = PresentationMenuMainNeighborModel.Get (true);
            neighbor.FollowButton = neighbor.CancelFollowButton = "DISABLED";
            if (NeighborUserModel.Get(true).IsFollow) {
                neighbor.CancelFollowButton = "ENABLED";
            }
            else {
                neighbor.FollowButton = "ENABLED";
            }

            neighbor.Save (true);
        }

        public void UpdateNeighborIslandButton ()
        {
            var neighbor = PresentationMenuMainNeighborModel.Get (true);
            neighbor.NeighborIslandButton = (UserIslandModel.Count <= 1) ? "DISABLED" : "ENABLED";
            neighbor.Save (true);
        }
    }
}
