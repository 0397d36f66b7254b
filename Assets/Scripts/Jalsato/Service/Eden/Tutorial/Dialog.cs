/*
 * Converts dialog animation labels to and from the State and Position enums. MakeLabel joins a
 * state code and a position code with an underscore, and ToState and ToPosition read them back
 * from the start and the end of a label. IsShown, IsClapped and IsHidden each parse a label with
 * ToState and test for the settled state or its transition. Every member is static, so an instance
 * adds nothing to these conversions.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
    public class Dialog
    {
        #region enum
        public enum State
        {
            Unknown = 0,
            Hidden, Hiding,
            Shown, Showing,
            Clapped, Clapping,
            ChangeToClap, ChangeToNormal, HidingClap
        }

        public enum Position
        {
            Unknown = 0,
            Inherit, TopLeft, BottomLeft, TopRight, Bottom
        }

        public enum Request
        {
            Inherit = 0,
            Show, Hide, Clap, HideClap,
        }

        #endregion
        public Dialog() {}

        #region create enum
        /// <summary>
        /// For example, Shown with TopLeft gives "SHOW_STOP_LT". If either part has no code, its
        /// helper logs an error and returns null, which string concatenation treats as empty, so
        /// Shown with Inherit gives "SHOW_STOP_".
        /// </summary>
        public static string MakeLabel( Dialog.State state, Dialog.Position position )
        {
            return stateString( state ) + "_" + positionString( position );
        }
        #endregion

        #region query label
        public static bool IsShown( string label )
        {
            State state = ToState( label );
            return ( state == State.Shown ) || ( state == State.Showing );
        }

        public static bool IsClapped( string label )
        {
            State state = ToState( label );
            return ( state == State.Clapped ) || ( state == State.Clapping );
        }

        public static bool IsHidden( string label )
        {
            State state = ToState( label );
            // A null label parses as Hidden, so IsHidden(null) is true and IsShown(null) is false.
            return ( state == State.Hidden ) || ( state == State.Hiding );
        }
        #endregion

        #region enum to string
        private static string stateString( Dialog.State state )
        {
            switch ( state )
            {
                case State.Hidden:      return "HIDE_STOP";
                case State.Hiding:      return "HIDE";
                case State.Shown:       return "SHOW_STOP";
                case State.Showing:     return "SHOW";
                case State.Clapped:     return "SHOW_STOP_CLAP";
                case State.Clapping:    return "SHOW_CLAP";
                case State.ChangeToClap:return "CHANGE_TO_CLAP";
                case State.ChangeToNormal: return "CHANGE_TO_NORMAL";
                case State.HidingClap:  return "HIDE_CLAP";
            }
            
            // Unknown has no case above, so it and any value outside the enum reach this log and
            // the null return.
            ErrorEngine.LogError( "unknown state: " + state );
            return null;
        }

        private static string positionString( Dialog.Position position )
        {
            switch ( position )
            {
                case Position.TopLeft:      return "LT";
                case Position.BottomLeft:   return "LB";
                case Position.TopRight:     return "RT";
                case Position.Bottom:       return "B";
            }
            
            // Unknown and Inherit have no code and land here.
            ErrorEngine.LogError( "unknown position: " + position );
            return null;
        }
        #endregion

        #region string to enum
        public static Dialog.State ToState( string s )
        {
            // Longer prefixes are tested before the shorter ones they contain: "SHOW_STOP_CLAP"
            // would otherwise match "SHOW_STOP" or "SHOW", "SHOW_CLAP" would match "SHOW", and
            // "HIDE_CLAP" would match "HIDE". A label that matches none of these prefixes logs an
            // error and gives Unknown.
            if ( s == null )                    return Dialog.State.Hidden;
            if ( s.StartsWith( "SHOW_STOP_CLAP" ) )   return Dialog.State.Clapped;
            if ( s.StartsWith( "SHOW_CLAP" ) )  return Dialog.State.Clapping;
            if ( s.StartsWith( "SHOW_STOP" ) )  return Dialog.State.Shown;
            if ( s.StartsWith( "SHOW" ) )       return Dialog.State.Showing;
            if ( s.StartsWith( "HIDE_STOP" ) )  return Dialog.State.Hidden;
            if ( s.StartsWith( "HIDE_CLAP" ) )   return Dialog.State.HidingClap;
            if ( s.StartsWith( "HIDE" ) )       return Dialog.State.Hiding;

            ErrorEngine.LogError( "unknown label: " + s );
            return Dialog.State.Unknown;
        }

        public static Dialog.Position ToPosition( string s )
        {
            if ( s == null )                    return Dialog.Position.Unknown;
            // "LB" is tested before "B" because it also ends in "B", so "SHOW_STOP_LB" gives
            // BottomLeft and "SHOW_B" gives Bottom. A label with no match gives Unknown without
            // logging.
            if ( s.EndsWith( "LT" ) )           return Dialog.Position.TopLeft;
            if ( s.EndsWith( "LB" ) )           return Dialog.Position.BottomLeft;
            if ( s.EndsWith( "RT" ) )           return Dialog.Position.TopRight;
            if ( s.EndsWith( "B" ) )            return Dialog.Position.Bottom;

            return Dialog.Position.Unknown;
        }
        #endregion

        public static bool IsSamePosition( Dialog.Position p1, Dialog.Position p2 )
        {
            // BottomLeft and Bottom count as the same spot, so (BottomLeft, Bottom) gives true
            // while (TopLeft, TopRight) gives false.
            if ( p1 == p2 )         return true;
            return IsBottom( p1 ) && IsBottom( p2 );
        }

        private static bool IsBottom( Dialog.Position p )
        {
            return ( p == Dialog.Position.BottomLeft ) || ( p == Dialog.Position.Bottom );
        }
    }
}
