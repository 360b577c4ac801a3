// Stand-in for Spine's Skeleton (not the real Spine runtime): records the attachment set on each slot so that it can be read back.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        internal Skeleton() { }

        public void SetAttachment(string slotName, string attachmentName)
        {
            if (slotName == null) throw new ArgumentNullException(nameof(slotName));
            attachments[slotName] = attachmentName;
        }

        /// <summary>The attachment name last set on the slot, or null.</summary>
        public string GetAttachment(string slotName)
        {
            string a;
            return slotName != null && attachments.TryGetValue(slotName, out a) ? a : null;
        }
    }
}
