/*
 * Attribute, at most one per property, whose flag says whether that property holds a file name.
 */
using System;

namespace DropTeamEditor
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple=false)]
    public class Filename : System.Attribute
    {
        public Filename(bool isFilename)
        {
            mIsFilename = isFilename;
        }

        private bool mIsFilename = true;

        public bool IsFilename { get { return mIsFilename; } }
    }
}
