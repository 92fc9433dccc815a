using System;

namespace DropTeamEditor
{
    /// <summary>
    /// Marks a property that CheckComplete reports when it is blank.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple=false)]
    public class Required : System.Attribute
    {
        public Required(bool isRequired)
        {
            mIsRequired = isRequired;
        }

        private bool mIsRequired;

        public bool IsRequired { get { return mIsRequired; } }
    }
}
