/*
 * Attribute, at most one per property, carrying a display name that callers can read or replace
 * through Name.
 */
using System;

namespace DropTeamEditor
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple=false)]
    public class FriendlyName : System.Attribute
    {
        private string mFriendlyName = null;

        public FriendlyName(string friendlyName)
        {
            mFriendlyName = friendlyName;
        }

        public string Name { get { return(mFriendlyName); } set { mFriendlyName = value; } }
  
    }
}
