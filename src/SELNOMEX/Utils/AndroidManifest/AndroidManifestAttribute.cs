/*
 * Names the manifest tag, the attribute and the placeholder text that a member's value fills.
 */
using System;

namespace SELNOMEX.Utils.AndroidManifest
{
    public class AndroidManifestAttribute : Attribute
    {
        public string Tag;
        public string Attribute;
        public string ValueToReplace;
    }
}
