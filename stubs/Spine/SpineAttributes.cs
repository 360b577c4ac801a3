// Stand-in for Spine-Unity's inspector attributes SpineSlot and SpineAttachment (not the real Spine runtime): markers only.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public readonly string slotField;
        public readonly bool currentSkinOnly;

        public SpineAttachment(string slotField = "", bool currentSkinOnly = true)
        {
            this.slotField = slotField;
            this.currentSkinOnly = currentSkinOnly;
        }
    }
}
